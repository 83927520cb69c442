// Stand-in for Unity's UnityEngine.Events (not Unity's code): UnityAction delegates and UnityEvents with run-time listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // Listeners added at run time are [NonSerialized]: Instantiate does not copy them.
    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        [NonSerialized]
        private List<TAction> m_Calls;

        protected List<TAction> Calls
        {
            get { return m_Calls ?? (m_Calls = new List<TAction>()); }
        }

        public void AddListener(TAction call)
        {
            Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        protected TAction[] Snapshot()
        {
            return Calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        /// <summary>
        /// Only listeners added by AddListener run, while Unity's Invoke also calls the persistent
        /// listeners set in the Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in Snapshot()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (var call in Snapshot()) call(arg0);
        }
    }
}
