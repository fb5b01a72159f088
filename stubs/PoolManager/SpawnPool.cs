// Stand-in for the object-pool plug-in's SpawnPool: spawns instances of prefabs, reusing despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Registers under its GameObject's name in PoolManager.Pools. Despawned instances are deactivated and kept
    /// under the pool; a spawn without a parent puts the instance under the pool as well.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        /// <summary>Number of prefab pools created in this pool.</summary>
        public int Count { get { return prefabPools.Count; } }

        void Awake() { PoolManager.Pools.Add(this); }

        void OnDestroy() { PoolManager.Pools.Remove(this); }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPools.Exists(p => p.prefab == prefabPool.prefab))
            {
                Debug.LogWarning("SpawnPool " + name + ": a pool for " + prefabPool.prefab.name + " exists already");
                return;
            }
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform instance = (Transform)Instantiate(prefabPool.prefab);
                prefabPool.despawned.Add(instance);
                Park(instance);
            }
        }

        public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation, null); }

        public Transform Spawn(Transform prefab, Transform parent) { return Spawn(prefab, prefab.position, prefab.rotation, parent); }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab, pos, rot, null); }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            PrefabPool pool = Find(prefab);
            if (pool == null)
            {
                pool = new PrefabPool(prefab);
                CreatePrefabPool(pool);
            }
            pool.Prune();
            Transform instance;
            if (pool.despawned.Count > 0)
            {
                instance = pool.despawned[0];
                pool.despawned.RemoveAt(0);
            }
            else if (pool.limitInstances && pool.spawned.Count >= pool.limitAmount)
            {
                if (!pool.limitFIFO || pool.spawned.Count == 0) return null;
                instance = pool.spawned[0];
                instance.gameObject.SetActive(false);
                pool.spawned.RemoveAt(0);
            }
            else
            {
                instance = (Transform)Instantiate(prefab, pos, rot);
            }
            pool.spawned.Add(instance);
            instance.SetParent(parent ?? transform);
            instance.position = pos;
            instance.rotation = rot;
            // Unlike the plug-in, which messages a spawned instance with OnSpawned and a despawned
            // one with OnDespawned, neither Spawn nor Despawn sends any message here. Scripts that
            // reset themselves in those handlers are therefore not called when an instance is
            // reused or parked.
            instance.gameObject.SetActive(true);
            return instance;
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) { return Spawn(prefabName, pos, rot, null); }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
        {
            PrefabPool pool = prefabPools.Find(p => p.prefab && p.prefab.name == prefabName);
            if (pool != null) return Spawn(pool.prefab, pos, rot, parent);
            Debug.LogError("SpawnPool " + name + ": no prefab named " + prefabName);
            return null;
        }

        public bool IsSpawned(Transform instance) { return Holder(instance) != null; }

        public void Despawn(Transform instance)
        {
            PrefabPool pool = Holder(instance);
            if (pool == null)
            {
                Debug.LogWarning("SpawnPool " + name + ": " + (instance ? instance.name : "null") + " was not spawned by this pool");
                return;
            }
            pool.spawned.Remove(instance);
            pool.despawned.Add(instance);
            Park(instance);
            if (pool.cullDespawned && pool.cullAt < 0f && pool.despawned.Count > pool.cullAbove) pool.cullAt = Time.time + pool.cullDelay;
        }

        void Update()
        {
            foreach (PrefabPool pool in prefabPools)
            {
                if (pool.cullAt < 0f || Time.time < pool.cullAt) continue;
                pool.Prune();
                for (int i = 0; i < pool.cullMaxPerPass && pool.despawned.Count > pool.cullAbove; i++)
                {
                    Destroy(pool.despawned[0].gameObject);
                    pool.despawned.RemoveAt(0);
                }
                pool.cullAt = pool.despawned.Count > pool.cullAbove ? Time.time + pool.cullDelay : -1f;
            }
        }

        void Park(Transform instance)
        {
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
        }

        PrefabPool Find(Transform prefab) { return prefabPools.Find(p => p.prefab == prefab); }

        PrefabPool Holder(Transform instance)
        {
            if (!instance) return null;
            return prefabPools.Find(p => p.spawned.Contains(instance));
        }
    }
}
