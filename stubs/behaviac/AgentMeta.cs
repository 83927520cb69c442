// Stand-in for behaviac's AgentMeta and BehaviorLoader (not their code): the registry of agent types and their methods that a generated loader fills.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace behaviac
{
    public abstract class BehaviorLoader
    {
        public abstract bool Load();
        public abstract bool UnLoad();
    }

    public class AgentMeta
    {
        private static readonly Dictionary<uint, AgentMeta> s_AgentMetas = new Dictionary<uint, AgentMeta>();
        private static readonly Dictionary<string, Type> s_TypesRegisted = new Dictionary<string, Type>();
        private readonly Dictionary<uint, IMethod> m_Methods = new Dictionary<uint, IMethod>();

        // The loader passes each type's signature; nothing reads it here.
        public AgentMeta(uint signature)
        {
        }

        public static uint TotalSignature { get; set; }
        public static Dictionary<uint, AgentMeta> _AgentMetas_ { get { return s_AgentMetas; } }
        public static Dictionary<string, Type> TypesRegisted { get { return s_TypesRegisted; } }

        public static AgentMeta GetMeta(uint classId)
        {
            AgentMeta meta;
            return s_AgentMetas.TryGetValue(classId, out meta) ? meta : null;
        }

        public static void Register<T>(string typeName) where T : Agent
        {
            s_TypesRegisted[typeName] = typeof(T);
        }

        public static void UnRegister<T>(string typeName) where T : Agent
        {
            if (s_TypesRegisted.TryGetValue(typeName, out Type type) && type == typeof(T))
            {
                s_TypesRegisted.Remove(typeName);
            }
        }

        public void RegisterMethod(uint methodId, IMethod method)
        {
            m_Methods[methodId] = method;
        }

        public IMethod GetMethod(uint methodId)
        {
            IMethod method;
            return m_Methods.TryGetValue(methodId, out method) ? method : null;
        }

        // A parameter as behaviac writes it: "const <type> <value>" (a constant), "[<type>] Self.<Class>::<member>"
        // (a field or property of the agent that runs the method), or a bare value.
        public static IInstanceMember ParseProperty<T>(string value)
        {
            string[] parts = value.Trim().Split(new[] { ' ' }, 3);
            if (parts[0] == "const" && parts.Length == 3)
            {
                Type type;
                if (typeof(T) != typeof(object) || !s_ValueTypes.TryGetValue(parts[1], out type))
                {
                    type = typeof(T);
                }
                return new CInstanceConst<T>((T)Convert(type, parts[2]));
            }
            string last = parts[parts.Length - 1];
            int sep = last.IndexOf("::", StringComparison.Ordinal);
            if (last.StartsWith("Self.", StringComparison.Ordinal) && sep > 0)
            {
                return new CInstanceProperty(last.Substring(sep + 2));
            }
            return new CInstanceConst<T>((T)Convert(typeof(T), value));
        }

        private static readonly Dictionary<string, Type> s_ValueTypes = new Dictionary<string, Type>
        {
            { "bool", typeof(bool) }, { "int", typeof(int) }, { "uint", typeof(uint) }, { "long", typeof(long) }, { "float", typeof(float) },
            { "double", typeof(double) }, { "string", typeof(string) }, { "char", typeof(char) }, { "byte", typeof(byte) }, { "short", typeof(short) }
        };

        private static object Convert(Type type, string text)
        {
            if (type == typeof(string))
            {
                return text;
            }
            try
            {
                return JsonConvert.DeserializeObject(text, type);
            }
            catch (JsonException)
            {
                return text;
            }
        }

        private class CInstanceProperty : IInstanceMember
        {
            private readonly string m_Name;

            public CInstanceProperty(string name)
            {
                m_Name = name;
            }

            public object GetValueObject(Agent self)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo field = self.GetType().GetField(m_Name, flags);
                if (field != null)
                {
                    return field.GetValue(self);
                }
                PropertyInfo property = self.GetType().GetProperty(m_Name, flags);
                if (property == null)
                {
                    throw new MissingMemberException(self.GetType().Name, m_Name);
                }
                return property.GetValue(self);
            }
        }
    }
}
