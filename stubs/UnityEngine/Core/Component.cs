// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (not Unity's code): lifecycle, coroutines, InvokeRepeating.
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

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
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

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) { Engine.Finish(c); }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A repeatRate of 0 or less gives a single call and no repeat here; Unity rejects such
            // a rate with an error instead.
            Engine.s_Invokes.Add(new Engine.Invocation { Target = this, Method = methodName, Due = Engine.s_Time + time, Rate = repeatRate });
        }
    }
}
