// Stand-in for Unity's UnityEngine.Resources, TextAsset and ScriptableObject (not Unity's code): files under
// Engine.ResourcesPath; prefabs and scenes are JSON objects with their components and children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        internal static void ClearCache() { s_Cache.Clear(); }

        static string Norm(string path) => path.Replace('\\', '/').Trim('/');

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            path = Norm(path);
            if (s_Cache.TryGetValue((path, type), out Object o) && o != null) { return o; }
            o = LoadNew(path, type);
            if (o != null) { s_Cache[(path, type)] = o; }
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type)
        {
            path = Norm(path);
            string dir = Path.Combine(Engine.ResourcesPath, path);
            var list = new List<Object>();
            if (!Directory.Exists(dir)) { return list.ToArray(); }
            // Only files directly in this folder are taken, and a path that names a file gives an
            // empty array, while Unity's LoadAll also loads assets in subfolders and, for a file
            // path, that one asset.
            var names = new SortedSet<string>(Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)), StringComparer.Ordinal);
            foreach (string n in names)
            {
                Object o = Load(path.Length == 0 ? n : path + "/" + n, type);
                if (o != null) { list.Add(o); }
            }
            return list.ToArray();
        }

        static Object LoadNew(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Engine.ResourcesPath, path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir)) { return null; }
            string[] files = Directory.GetFiles(dir, file + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == file).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            if (files.Length == 0) { return null; }
            string json = files.FirstOrDefault(f => f.EndsWith(".json", StringComparison.OrdinalIgnoreCase));
            string text = json ?? files.FirstOrDefault(f => f.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".bytes", StringComparison.OrdinalIgnoreCase));

            if (type == typeof(Object))
            {
                // An untyped load: a JSON file naming its "type", a prefab, or a text.
                if (json != null)
                {
                    JToken tok = JToken.Parse(File.ReadAllText(json));
                    Type named = tok is JObject jo && jo["type"] != null ? Prefabs.FindType((string)jo["type"], typeof(Object)) : null;
                    type = named != null && !typeof(Component).IsAssignableFrom(named) ? named
                         : tok is JObject p && (p["components"] != null || p["children"] != null) ? typeof(GameObject) : typeof(TextAsset);
                }
                else if (text != null) { type = typeof(TextAsset); }
                else { return null; }
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (json == null) { return null; }
                GameObject go = Prefabs.Build(JObject.Parse(File.ReadAllText(json)), file);
                return type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                return text == null ? null : new TextAsset { name = file, m_Bytes = File.ReadAllBytes(text) };
            }
            if (type.IsAbstract) { return null; }
            var o = (Object)Engine.Create(type);
            o.name = file;
            if (json != null) { JsonConvert.PopulateObject(File.ReadAllText(json), o, Prefabs.Settings); }
            return o;
        }
    }

    // Builds prefabs and scenes from their JSON form.
    internal static class Prefabs
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new MathJsonConverter() } };
        static readonly JsonSerializer s_Json = JsonSerializer.Create(Settings);
        static readonly Dictionary<(string, Type), Type> s_Types = new Dictionary<(string, Type), Type>();
        static bool s_Probed;

        // A class name (short, or full when ambiguous) in the stand-ins or in an assembly that uses them.
        internal static Type FindType(string name, Type baseType)
        {
            if (s_Types.TryGetValue((name, baseType), out Type found)) { return found; }
            for (int pass = 0; pass < 2 && found == null; pass++)
            {
                if (pass == 1 && !s_Probed)
                {
                    // The game's assembly may not be loaded yet: load the assemblies beside the program.
                    s_Probed = true;
                    foreach (string f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    {
                        try { Assembly.Load(AssemblyName.GetAssemblyName(f)); }
                        catch (Exception) { }
                    }
                }
                List<Type> ok = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(Object).Assembly.GetName().Name))
                    .SelectMany(Types).Where(t => (t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t)).Distinct().ToList();
                if (ok.Count > 1) { Debug.LogError("Type name '" + name + "' is ambiguous: give its full name"); return null; }
                found = ok.FirstOrDefault();
            }
            if (found != null) { s_Types[(name, baseType)] = found; }
            return found;
        }

        static Type[] Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        internal static List<GameObject> BuildScene(string path)
        {
            var roots = new List<GameObject>();
            JToken tok = JToken.Parse(File.ReadAllText(path));
            foreach (JToken r in tok is JArray a ? (IEnumerable<JToken>)a : new[] { tok }) { roots.Add(Build((JObject)r, null)); }
            return roots;
        }

        // Builds a hierarchy outside the scene (an asset); Engine.Adopt puts it in.
        internal static GameObject Build(JObject j, string defaultName)
        {
            var todo = new List<KeyValuePair<Component, JObject>>();
            GameObject root = Make(j, null, todo, defaultName);
            foreach (KeyValuePair<Component, JObject> p in todo) { Populate(p.Key, p.Value, root); }
            return root;
        }

        static GameObject Make(JObject j, Transform parent, List<KeyValuePair<Component, JObject>> todo, string defaultName)
        {
            var go = new GameObject((string)j["name"] ?? defaultName ?? "GameObject", false);
            Transform t = go.transform;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            if (j["active"] != null) { go.m_ActiveSelf = (bool)j["active"]; }
            if (j["tag"] != null) { go.tag = (string)j["tag"]; }
            JToken layer = j["layer"];
            if (layer != null) { go.layer = layer.Type == JTokenType.Integer ? (int)layer : LayerMask.Ensure((string)layer); }
            if (j["position"] != null) { t.localPosition = j["position"].ToObject<Vector3>(s_Json); }
            if (j["euler"] != null) { t.localEulerAngles = j["euler"].ToObject<Vector3>(s_Json); }
            if (j["scale"] != null) { t.localScale = j["scale"].ToObject<Vector3>(s_Json); }
            foreach (JObject c in (j["components"] as JArray ?? new JArray()).OfType<JObject>())
            {
                string tn = (string)c["type"];
                Type type = tn == null ? null : FindType(tn, typeof(Component));
                if (type == null) { Debug.LogError("Prefab '" + go.name + "': unknown component type '" + tn + "'"); continue; }
                Component comp = type == typeof(Transform) ? t : go.AddComponent(type);
                if (comp != null) { todo.Add(new KeyValuePair<Component, JObject>(comp, c)); }
            }
            foreach (JObject c in (j["children"] as JArray ?? new JArray()).OfType<JObject>()) { Make(c, t, todo, null); }
            return go;
        }

        static void Populate(Component target, JObject o, GameObject root)
        {
            foreach (JProperty p in o.Properties())
            {
                if (p.Name == "type") { continue; }
                try
                {
                    // A name that matches no member exactly is tried again ignoring case, which
                    // Unity's serializer never does.
                    if (!SetMember(target, p.Name, p.Value, root, StringComparison.Ordinal) && !SetMember(target, p.Name, p.Value, root, StringComparison.OrdinalIgnoreCase))
                    {
                        Debug.LogWarning("Prefab '" + root.name + "': " + target.GetType().Name + " has no member '" + p.Name + "'");
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Prefab '" + root.name + "': " + target.GetType().Name + "." + p.Name + ": " + e.Message);
                }
            }
        }

        static bool SetMember(Component target, string name, JToken v, GameObject root, StringComparison cmp)
        {
            const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(F))
                {
                    // Any public or [SerializeField] instance field takes the value here, readonly
                    // and [NonSerialized] ones included, while Unity's serializer skips both.
                    if (string.Equals(f.Name, name, cmp) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        f.SetValue(target, Convert(v, f.FieldType, root));
                        return true;
                    }
                }
                foreach (PropertyInfo p in t.GetProperties(F))
                {
                    // Properties with a public setter are set too and run their setter code, while
                    // Unity's serializer writes only fields, never properties.
                    if (string.Equals(p.Name, name, cmp) && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                    {
                        p.SetValue(target, Convert(v, p.PropertyType, root));
                        return true;
                    }
                }
            }
            return false;
        }

        static bool IsRef(Type t) => typeof(Object).IsAssignableFrom(t);

        static object Convert(JToken v, Type t, GameObject root)
        {
            if (v.Type == JTokenType.Null) { return null; }
            if (IsRef(t)) { return Ref((string)v, t, root); }
            Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (elem != null && IsRef(elem) && v is JArray arr)
            {
                IList list = t.IsArray ? Array.CreateInstance(elem, arr.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < arr.Count; i++)
                {
                    object x = Convert(arr[i], elem, root);
                    if (t.IsArray) { list[i] = x; } else { list.Add(x); }
                }
                return list;
            }
            return v.ToObject(t, s_Json);
        }

        // A string for a GameObject/Transform/Component is a path from the root ("" = the root); for other objects, a resource path.
        static Object Ref(string path, Type t, GameObject root)
        {
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) { return Resources.Load(path, t); }
            Transform tr = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (tr == null) { Debug.LogError("Prefab '" + root.name + "': no object at path '" + path + "'"); return null; }
            if (t == typeof(GameObject)) { return tr.gameObject; }
            Component c = tr.GetComponent(t);
            if (c == null) { Debug.LogError("Prefab '" + root.name + "': no " + t.Name + " at path '" + path + "'"); }
            return c;
        }
    }
}
