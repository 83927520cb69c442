// Stand-in for Unity's Animator and UnityEngine.AI.NavMeshAgent (not Unity's code): parameters taken and dropped; an agent moved by hand.

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void SetInteger(string name, int value) { }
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
