// Stand-in for QFramework's action nodes (not its code): this.Repeat().Event(..).Begin().DisposeWhen(..).OnDisposed(..).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QFramework
{
    public class RepeatNode
    {
        private readonly MonoBehaviour m_Owner;
        private readonly List<System.Action> m_Events = new List<System.Action>();
        private Func<bool> m_DisposeWhen;
        private System.Action m_OnDisposed;

        public RepeatNode(MonoBehaviour owner)
        {
            m_Owner = owner;
        }

        public RepeatNode Event(System.Action onEvent)
        {
            m_Events.Add(onEvent);
            return this;
        }

        // Runs the events now and then once a frame (a coroutine of the owner) until DisposeWhen holds, then calls OnDisposed.
        public RepeatNode Begin()
        {
            m_Owner.StartCoroutine(Run());
            return this;
        }

        public RepeatNode DisposeWhen(Func<bool> condition)
        {
            m_DisposeWhen = condition;
            return this;
        }

        public RepeatNode OnDisposed(System.Action onDisposed)
        {
            m_OnDisposed = onDisposed;
            return this;
        }

        private IEnumerator Run()
        {
            while (true)
            {
                if (m_DisposeWhen != null && m_DisposeWhen())
                {
                    if (m_OnDisposed != null)
                    {
                        m_OnDisposed();
                    }
                    yield break;
                }
                for (int i = 0; i < m_Events.Count; i++)
                {
                    m_Events[i]();
                }
                yield return null;
            }
        }
    }

    public static class RepeatNodeExtensions
    {
        public static RepeatNode Repeat(this MonoBehaviour self)
        {
            return new RepeatNode(self);
        }
    }
}
