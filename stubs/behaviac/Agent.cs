// Stand-in for behaviac's Agent (not its code): the base of the game's agents and the static helpers its generated loader binds.
using System.Collections;

namespace behaviac
{
    public class Agent
    {
        public static void LogMessage(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void VectorAdd(IList vector, object element)
        {
            vector.Add(element);
        }

        public static void VectorClear(IList vector)
        {
            vector.Clear();
        }

        public static bool VectorContains(IList vector, object element)
        {
            return vector.Contains(element);
        }

        public static int VectorLength(IList vector)
        {
            return vector.Count;
        }

        public static void VectorRemove(IList vector, object element)
        {
            vector.Remove(element);
        }
    }
}
