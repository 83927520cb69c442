// Stand-in for Unity's Animator and UnityEngine.AI.NavMeshAgent (not Unity's code): stored parameters; an agent moved by hand.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public string currentState { get; private set; } = "";

        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetTrigger(string name) { m_Parameters[name] = true; }
        public void ResetTrigger(string name) { m_Parameters[name] = false; }
        public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out var v) && v is float f ? f : 0; }
        public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out var v) && v is bool b && b; }

        public void Play(string stateName)
        {
            currentState = stateName;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;

        // Moves the agent's object by that offset (no navigation mesh here).
        public void Move(Vector3 offset)
        {
            transform.position += offset;
        }
    }
}
