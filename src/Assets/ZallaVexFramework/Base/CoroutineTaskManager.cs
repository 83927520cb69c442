using System.Collections;
using UnityEngine;

namespace ZallaVexFramework.Base
{
    // Runs coroutines on an object of the current scene: they end with the scene.
    public class CoroutineTaskManager : MonoBehaviour
    {
        private static CoroutineTaskManager s_Runner;

        public static void CreateTask(IEnumerator task)
        {
            if (s_Runner == null)
            {
                s_Runner = new GameObject("[CoroutineTaskManager]").AddComponent<CoroutineTaskManager>();
            }
            s_Runner.StartCoroutine(task);
        }
    }
}
