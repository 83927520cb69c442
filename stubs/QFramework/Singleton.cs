// Stand-in for QFramework's Singleton<T> and MonoSingleton<T> (not its code): one instance each, made on first use.
using System;
using UnityEngine;

namespace QFramework
{
    public abstract class Singleton<T> where T : Singleton<T>
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    // Kept before OnSingletonInit so that a use of Instance inside it finds this one.
                    s_Instance = (T)Activator.CreateInstance(typeof(T), true);
                    s_Instance.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }

    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = UnityEngine.Object.FindObjectOfType<T>();
                    if (s_Instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        UnityEngine.Object.DontDestroyOnLoad(go);
                        s_Instance = go.AddComponent<T>();
                    }
                    s_Instance.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
