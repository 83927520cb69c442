// Stand-in for Unity's UnityEngine.GameObject (not Unity's code): components, activity, tags, layers, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Scene;        // false: a prefab asset (or a clone not yet placed)
        internal bool m_DontDestroy;  // belongs to the DontDestroyOnLoad scene
        internal bool m_KeptSelf;     // DontDestroyOnLoad was called on this object itself
        internal bool m_Dying;        // being destroyed (its OnDisable/OnDestroy calls are running)

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene)
            {
                m_Scene = true;
                Engine.Register(m_Transform);
                Engine.s_Roots.Add(this);
            }
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag is
        /// not defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_Scene && ActiveChain;

        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) { return false; }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) { return; }
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy) { Engine.RefreshTree(this); }
        }

        internal void Walk(List<GameObject> acc)
        {
            acc.Add(this);
            foreach (Transform c in m_Transform.m_Children) { c.m_GameObject.Walk(acc); }
        }

        internal List<GameObject> Subtree() { var l = new List<GameObject>(); Walk(l); return l; }

        internal void SetDontDestroy(bool dontDestroy)
        {
            foreach (GameObject g in Subtree()) { g.m_DontDestroy = dontDestroy; }
        }

        /// <summary>
        /// RequireComponent and DisallowMultipleComponent are ignored in this stub, while Unity
        /// adds the required components and refuses duplicates.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: can't add " + type + " to " + name);
                return null;
            }
            var c = (Component)Engine.Create(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_Scene)
            {
                Engine.Register(c);
                Engine.Refresh(c);
            }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) { return c; }
            }
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t) { return t; }
            }
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t) { l.Add(t); }
            }
            return l.ToArray();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            if (includeInactive || ActiveChain) { Collect(this, includeInactive, l); }
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> l)
        {
            foreach (Component c in g.m_Components)
            {
                if (c is T t) { l.Add(t); }
            }
            foreach (Transform ch in g.m_Transform.m_Children)
            {
                if (inactive || ch.m_GameObject.m_ActiveSelf) { Collect(ch.m_GameObject, inactive, l); }
            }
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] a = GetComponentsInChildren<T>(includeInactive);
            return a.Length > 0 ? a[0] : default(T);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) { return c; }
            }
            return default(T);
        }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (GameObject g in Subtree())
            {
                any |= Engine.Message(g, methodName, value);
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject r in Engine.RootObjects())
            {
                foreach (GameObject g in r.Subtree())
                {
                    if (g.activeInHierarchy) { yield return g; }
                }
            }
        }

        /// <summary>
        /// Only whole names are compared here; Unity's Find also takes a path with '/' and walks
        /// the hierarchy by it.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in ActiveObjects())
            {
                if (g.name == name) { return g; }
            }
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
