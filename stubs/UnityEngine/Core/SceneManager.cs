// Stand-in for Unity's UnityEngine.SceneManagement (not Unity's code): scenes are Engine.ScenesPath/<name>.json, loaded at the next frame.
using System.IO;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static string PathOf(string name) => Path.Combine(Engine.ScenesPath, name + ".json");

        public static Scene GetActiveScene() => Engine.s_Active;

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!File.Exists(PathOf(sceneName)))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no " + PathOf(sceneName));
                return null;
            }
            Engine.s_PendingScene = sceneName;
            Engine.s_PendingOp = new AsyncOperation();
            return Engine.s_PendingOp;
        }
    }
}
