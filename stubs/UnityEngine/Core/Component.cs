// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (not Unity's code): lifecycle, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string tag) => m_GameObject.tag == tag;

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_On;       // OnEnable called, OnDisable not yet
        internal bool m_Started;
        internal bool m_StartQueued;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) { return; }
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.m_Scene) { Engine.Refresh(this); }
            }
        }
        public bool isActiveAndEnabled => m_On;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Engine.CallByName(this, methodName, value, out bool found);
            if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); }
            return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { Engine.Finish(routine); } }
        public void StopCoroutine(IEnumerator routine) { StopWhere(c => c.m_Root == routine); }
        public void StopCoroutine(string methodName) { StopWhere(c => c.m_Method == methodName); }
        public void StopAllCoroutines() { StopWhere(c => true); }
        void StopWhere(Predicate<Coroutine> p)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                if (p(c)) { Engine.Finish(c); }
            }
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.s_Invokes.Add(new Engine.Invocation { Target = this, Method = methodName, Due = Engine.s_Time + time, Rate = repeatRate });
        }
        public void CancelInvoke() { CancelInvoke(null); }
        public void CancelInvoke(string methodName) { Engine.s_Invokes.RemoveAll(i => Mine(i, methodName)); }
        public bool IsInvoking() => IsInvoking(null);
        public bool IsInvoking(string methodName) => Engine.s_Invokes.Exists(i => Mine(i, methodName));
        bool Mine(Engine.Invocation i, string m) => ReferenceEquals(i.Target, this) && (m == null || i.Method == m);
    }
}
