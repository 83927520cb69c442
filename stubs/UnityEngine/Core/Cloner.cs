// Stand-in for Unity's Instantiate (not Unity's code): deep-clones a hierarchy; serialized fields are copied, references
// into the source hierarchy point at the clone's counterparts. Copied: public and [SerializeField] fields (and every field
// of the stand-ins' own types), but not [NonSerialized], readonly, static or delegate fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (Object.Dead(original)) { throw new ArgumentException("The Object you want to instantiate is null."); }
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.ShallowClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneGo(src, map);
            foreach (KeyValuePair<Object, Object> p in map)
            {
                if (p.Key is Component c && !(c is Transform)) { CopyFields(c, p.Value, map, 0); }
            }
            clone.name = src.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            else if (!pos.HasValue)
            {
                t.localPosition = src.transform.position;
                t.localRotation = src.transform.rotation;
            }
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            if (parent == null || parent.gameObject.m_Scene)
            {
                Engine.Adopt(clone, parent != null && parent.gameObject.m_DontDestroy, true);
            }
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneGo(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            g.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.transform, t = g.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[src] = g;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) { continue; }
                var n = (Component)Engine.Create(c.GetType());
                n.m_GameObject = g;
                if (c is Behaviour b) { ((Behaviour)n).m_Enabled = b.m_Enabled; }
                g.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in st.m_Children)
            {
                GameObject cg = CloneGo(ch.gameObject, map);
                cg.transform.m_Parent = t;
                t.m_Children.Add(cg.transform);
            }
            return g;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] a)) { return a; }
            var l = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) { continue; }
                    // Every auto-property backing field passes this test, with or without [field:
                    // SerializeField]; Unity serializes such a field only when it has that
                    // attribute.
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.Name.EndsWith("k__BackingField") || t.Assembly == typeof(Object).Assembly)
                    {
                        l.Add(f);
                    }
                }
            }
            return s_Fields[type] = l.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = Copy(f.GetValue(src), map, depth);
                if (v != Skip) { f.SetValue(dst, v); }
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone; Unity's serialization gives a null field of a
            // [Serializable] class type a new instance.
            if (v == null || v is string || v is Delegate) { return v; }
            if (v is Object o) { return map.TryGetValue(o, out Object r) ? r : o; }
            Type t = v.GetType();
            if (t.IsValueType) { return v; }
            if (depth > 8) { return Skip; }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object x = Copy(a.GetValue(i), map, depth + 1);
                    n.SetValue(x == Skip ? a.GetValue(i) : x, i);
                }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    object x = Copy(e, map, depth + 1);
                    n.Add(x == Skip ? e : x);
                }
                return n;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System")) { return Skip; }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            // Any other class object is shared by reference with the source here; Unity does not
            // serialize a field of a class without [Serializable], so the clone keeps the value
            // from its own initializer.
            return v;
        }
    }
}
