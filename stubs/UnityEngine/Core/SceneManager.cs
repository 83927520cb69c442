// Stand-in for Unity's UnityEngine.SceneManagement (not Unity's code): scenes are Engine.ScenesPath/<name>.json, loaded at the next frame.
using System;
using System.IO;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int index) { this.name = name; buildIndex = index; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        // Build indexes: the scene files in name order.
        static string[] Names()
        {
            if (!Directory.Exists(Engine.ScenesPath)) { return new string[0]; }
            string[] a = Array.ConvertAll(Directory.GetFiles(Engine.ScenesPath, "*.json"), f => Path.GetFileNameWithoutExtension(f));
            Array.Sort(a, StringComparer.Ordinal);
            return a;
        }
        internal static int IndexOf(string name) => Array.IndexOf(Names(), name);
        internal static string PathOf(string name) => Path.Combine(Engine.ScenesPath, name + ".json");

        public static Scene GetActiveScene() => Engine.s_Active;

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            string[] n = Names();
            if (sceneBuildIndex >= 0 && sceneBuildIndex < n.Length) { return LoadSceneAsync(n[sceneBuildIndex]); }
            Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
            return null;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!File.Exists(PathOf(sceneName)))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no " + PathOf(sceneName));
                return null;
            }
            Engine.s_PendingScene = sceneName;
            Engine.s_PendingOp = new AsyncOperation { progress = 0.9f };
            return Engine.s_PendingOp;
        }
    }
}
