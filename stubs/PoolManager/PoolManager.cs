// Stand-in for PoolManager's PathologicalGames (not its code): named spawn pools that reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    // A pool is a behaviour on its group object. Its prefabs are resource paths (Resources.Load<GameObject>);
    // a prefab is spawned by the name of its root object. The pool's name is poolName, or else its object's name.
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public string[] prefabPaths = new string[0];
        public bool dontDestroyOnLoad;

        private readonly Dictionary<string, Transform> m_Prefabs = new Dictionary<string, Transform>();
        private readonly List<Transform> m_Spawned = new List<Transform>();
        private readonly Dictionary<Transform, Transform> m_PrefabOf = new Dictionary<Transform, Transform>();
        private readonly List<Transform> m_Despawned = new List<Transform>();

        // A pool already alive under that name stays; the later one (its scene loaded again) goes.
        private void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            if (PoolManager.Pools.TryGetValue(poolName, out var live) && live != null && live != this)
            {
                Destroy(gameObject);
                return;
            }
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
            foreach (string path in prefabPaths)
            {
                var prefab = Resources.Load<GameObject>(path);
                if (prefab == null) Debug.LogError("SpawnPool " + poolName + ": no prefab at " + path);
                else m_Prefabs[prefab.name] = prefab.transform;
            }
            PoolManager.Pools[poolName] = this;
        }

        private void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out var pool) && pool == this) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, null);
        }

        public Transform Spawn(string prefabName, Transform parent)
        {
            if (!m_Prefabs.TryGetValue(prefabName, out var prefab))
            {
                throw new KeyNotFoundException("SpawnPool " + poolName + ": no prefab named " + prefabName);
            }
            return Spawn(prefab, parent);
        }

        // A despawned instance of that prefab is reused, else one is made; it takes the prefab's place
        // and rotation, goes under the parent (or the pool), turns active and hears OnSpawned.
        public Transform Spawn(Transform prefab, Transform parent)
        {
            Prune();
            Transform inst = m_Despawned.Find(t => m_PrefabOf[t] == prefab);
            if (inst != null)
            {
                m_Despawned.Remove(inst);
            }
            else
            {
                inst = Instantiate(prefab.gameObject, transform).transform;
                inst.name = prefab.name;
                m_PrefabOf[inst] = prefab;
            }
            inst.position = prefab.position;
            inst.rotation = prefab.rotation;
            inst.SetParent(parent != null ? parent : transform);
            m_Spawned.Add(inst);
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        // Instances destroyed (or being destroyed) with their scene are forgotten.
        private static bool Gone(Transform t)
        {
            return t == null || t.gameObject.m_Dying;
        }

        private void Prune()
        {
            m_Spawned.RemoveAll(Gone);
            m_Despawned.RemoveAll(Gone);
            foreach (var dead in new List<Transform>(m_PrefabOf.Keys).FindAll(Gone)) m_PrefabOf.Remove(dead);
        }

        public void Despawn(Transform instance)
        {
            Despawn(instance, null);
        }

        // OnDespawned, then inactive under the given parent (or the pool), kept for reuse.
        public void Despawn(Transform instance, Transform parent)
        {
            if (Gone(instance)) return;
            if (!m_Spawned.Remove(instance))
            {
                Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " is not spawned (already despawned?)");
                return;
            }
            m_Despawned.Add(instance);
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent != null ? parent : transform);
        }
    }
}
