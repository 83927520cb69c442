/*
 * Opens, closes and destroys UI windows, caching at most one per window class under the class's
 * type name. The first OpenUIWindow<T> loads a prefab of that name through ResManager,
 * instantiates it under a root object kept across scene loads, caches its T component and calls
 * OnInit. Every later open of an inactive window activates it and calls OnOpen. Closing calls
 * OnClose before deactivating, and DestroyUI also drops the cache entry. GetWindow runs on each
 * lookup and prunes entries whose objects Unity has destroyed.
 */
using System.Collections.Generic;
using BlackHole.Managers;
using UnityEngine;

public class UIManager
{
    private static UIManager s_Instance;
    private GameObject m_Root;
    private readonly Dictionary<string, UIWindowBase> m_Windows = new Dictionary<string, UIWindowBase>();

    public static UIManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new UIManager();
            }
            return s_Instance;
        }
    }

    public T OpenUIWindow<T>() where T : UIWindowBase
    {
        string name = typeof(T).Name;
        UIWindowBase window = GetWindow(name);
        if (window == null)
        {
            if (m_Root == null)
            {
                m_Root = new GameObject("UIRoot");
                Object.DontDestroyOnLoad(m_Root);
            }
            GameObject prefab = ResManager.LoadRes<GameObject>(ResType.UIPrefab, name);
            // The component is checked on the prefab itself, so a prefab without T is reported and
            // nothing is instantiated.
            window = prefab == null ? null : prefab.GetComponent<T>();
            if (window == null)
            {
                Debug.LogError("UIManager: no window prefab " + name);
                return null;
            }
            GameObject go = Object.Instantiate(prefab);
            go.name = name;
            go.transform.SetParent(m_Root.transform);
            window = go.GetComponent<T>();
            m_Windows[name] = window;
            window.OnInit();
        }
        else if (window.gameObject.activeSelf)
        {
            return (T)window;
        }
        window.gameObject.SetActive(true);
        window.OnOpen();
        return (T)window;
    }

    public void CloseUIWindow<T>() where T : UIWindowBase
    {
        CloseUIWindow(typeof(T).Name);
    }

    public void CloseUIWindow(string name)
    {
        UIWindowBase window = GetWindow(name);
        if (window != null && window.gameObject.activeSelf)
        {
            window.OnClose();
            window.gameObject.SetActive(false);
        }
    }

    public void DestroyUI(UIWindowBase window)
    {
        if (window == null)
        {
            return;
        }
        string name = window.GetType().Name;
        // The cache entry is dropped only if it is this very window; another instance of the same
        // class is destroyed and the cached one is left alone.
        if (GetWindow(name) == window)
        {
            CloseUIWindow(name);
            m_Windows.Remove(name);
        }
        Object.Destroy(window.gameObject);
    }

    private UIWindowBase GetWindow(string name)
    {
        UIWindowBase window;
        // A null root means Unity destroyed it, and with it every window parented to it, so the
        // whole cache is stale.
        if (m_Root == null)
        {
            m_Windows.Clear();
        }
        // Unity's == treats a destroyed window as null, so its entry is removed; the caller gets
        // back a reference that still tests as null.
        if (m_Windows.TryGetValue(name, out window) && window == null)
        {
            m_Windows.Remove(name);
        }
        return window;
    }
}
