// Stand-in for Core GameKit's pool manager (DarkTonic.CoreGameKit.PoolBoss): clones kept per prefab and reused, despawned by category.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
    /// <summary>
    /// A clone is free for reuse while its GameObject is inactive. Prefabs get their category
    /// from the scene set-up (SetCategory), as the pool's inspector gives it in the engine.
    /// </summary>
    public static class PoolBoss
    {
        private static readonly Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>>();
        private static readonly Dictionary<Transform, string> categories = new Dictionary<Transform, string>();

        static PoolBoss()
        {
            EngineHost.Resetting += OnResetting;
        }

        public static void SetCategory(Transform prefab, string category)
        {
            categories[prefab] = category;
        }

        public static Transform SpawnInPool(Transform transToSpawn, Vector3 position, Quaternion rotation)
        {
            return Spawn(transToSpawn, position, rotation, null);
        }

        /// <summary>The clone is parented to followTarget and so moves with it.</summary>
        public static Transform SpawnWithFollow(Transform transToSpawn, Vector3 position, Quaternion rotation, Transform followTarget)
        {
            return Spawn(transToSpawn, position, rotation, followTarget);
        }

        public static void Despawn(Transform transToDespawn)
        {
            transToDespawn.gameObject.SetActive(false);
        }

        public static void DespawnAllPrefabsInCategory(string category)
        {
            foreach (KeyValuePair<Transform, List<Transform>> pool in pools)
            {
                string prefabCategory;
                if (!categories.TryGetValue(pool.Key, out prefabCategory) || prefabCategory != category)
                {
                    continue;
                }
                foreach (Transform clone in pool.Value)
                {
                    if (clone != null && clone.gameObject.activeSelf)
                    {
                        Despawn(clone);
                    }
                }
            }
        }

        private static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation, Transform parent)
        {
            List<Transform> pool;
            if (!pools.TryGetValue(prefab, out pool))
            {
                pool = new List<Transform>();
                pools[prefab] = pool;
            }
            // Clones destroyed with a parent they followed are gone from the pool.
            pool.RemoveAll(c => c == null);

            Transform clone = pool.Find(c => !c.gameObject.activeSelf);
            if (clone == null)
            {
                clone = (Transform)Object.Instantiate(prefab, position, rotation);
                pool.Add(clone);
            }
            clone.parent = parent;
            clone.position = position;
            clone.rotation = rotation;
            clone.gameObject.SetActive(true);
            return clone;
        }

        private static void OnResetting()
        {
            pools.Clear();
            categories.Clear();
        }
    }
}
