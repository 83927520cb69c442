/*
 * Routes actions to the Unity main thread through a replaceable function. init creates one
 * persistent helper GameObject and points the function at a locked queue, which the helper drains
 * on a repeating timer. Before init, or after null is set, runOnAppMainThread runs the action at
 * once on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using UnityEngine;

public class LyThread
{
    public delegate void RunOnMainThreadFunc(Action action);

    static RunOnMainThreadFunc m_runOnMainThreadFunc = null;

    public LyThread() { }

    public static void init()
    {
        LyThread.MainThreadDispatcher.init();
        m_runOnMainThreadFunc = (runnable) => {
            LyThread.MainThreadDispatcher.DispatchToMainThread(() => {
                runnable();
            });
        };
    }

    /// <summary>
    /// Replaces the routing set by init, so a host can supply its own main-thread scheduler.
    /// </summary>
    public static void setRunOnMainThreadFunc(RunOnMainThreadFunc runOnMainThreadFunc)
    {
        m_runOnMainThreadFunc = runOnMainThreadFunc;
    }

    public static void runOnAppMainThread(Action action)
    {
        if(m_runOnMainThreadFunc != null)
        {
            m_runOnMainThreadFunc(action);
        }
        else
        {
            action();
        }
    }

    internal static class MainThreadDispatcher
    {
        static List<System.Action> dispatchActions = new List<System.Action>();

        public static int currentFrame = 0;

        public static bool gameActive = true;

        public static bool gameEnded = false;

        static bool helperCreated = false;

        public static void init()
        {
            if (!helperCreated) {
                createHelperGameObject();
            }
        }

        private static void createHelperGameObject()
        {
            // Must run on the Unity main thread, as GameObject creation requires.
            var helperGameObject = new GameObject("MainThreadDispatchHelper");
            helperGameObject.AddComponent<LyThread.MainThreadDispatchHelper>();
            helperCreated = true;
        }

        public static void update()
        {
            dispatchActionsIfPresent();
        }

        private static void dispatchActionsIfPresent()
        {
            if (dispatchActions != null && dispatchActions.Count > 0) {
                lock (dispatchActions) {
                    // The count is taken once, so actions queued by a running action on this
                    // thread wait for the next tick. An exception from an action leaves the rest
                    // queued for the next call, since each action is removed before it runs.
                    for (int count = dispatchActions.Count; count > 0; count--) {
                        System.Action theAction = dispatchActions[0];
                        dispatchActions.RemoveAt(0);
                        theAction();
                    }
                    // Wakes any thread in Monitor.Wait on the queue once this pass is done.
                    System.Threading.Monitor.PulseAll(dispatchActions);
                }
            }
        }

        public static void DispatchToMainThread(System.Action action)
        {
            lock (dispatchActions) {
                dispatchActions.Add(action);
            }
        }
    }

    internal class MainThreadDispatchHelper : MonoBehaviour
    {
        float WaitForSecondsTime = 0.001f;

        void Awake()
        {
            // Keeps the helper across scene loads so the queue keeps draining, and schedules
            // UpdateMainThreadDispatcher every 0.001 s after a first 0.001 s delay.
            GameObject.DontDestroyOnLoad(this.gameObject);
            InvokeRepeating("UpdateMainThreadDispatcher", WaitForSecondsTime, WaitForSecondsTime);
        }

        void Update() {
            LyThread.MainThreadDispatcher.currentFrame = Time.frameCount;
        }

        void OnApplicationPause(bool pause)
        {
            LyThread.MainThreadDispatcher.gameActive = !pause;
        }

        void OnApplicationQuit()
        {
            LyThread.MainThreadDispatcher.gameEnded = true;
        }

        void UpdateMainThreadDispatcher()
        {
            LyThread.MainThreadDispatcher.update();
        }
    }
}
