using System;
using System.Collections;
using UnityEngine;
using ZallaVexFramework.Base;

namespace ZallaVexFramework.Timer
{
    public static class TimerTaskManager
    {
        // Runs the action once after delayTime seconds of game time; the task ends with the scene.
        public static void CreateUnityTimeTask(string name, Action action, float delayTime)
        {
            CoroutineTaskManager.CreateTask(RunAfter(action, delayTime));
        }

        private static IEnumerator RunAfter(Action action, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            action();
        }
    }
}
