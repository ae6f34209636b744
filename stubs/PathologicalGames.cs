// Stand-in for the PoolManager asset (namespace PathologicalGames), written from UISkillManager's calls:
// pools of reusable instances. An instance is a bare object named after its prefab; no prefab content
// is copied.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    /// <summary>
    /// Registers itself in PoolManager.Pools under its object's name when it wakes.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<Transform, Transform> prefabs = new Dictionary<Transform, Transform>();
        private readonly List<Transform> spawned = new List<Transform>();

        private void Awake()
        {
            PoolManager.Pools[gameObject.name] = this;
        }

        /// <summary>
        /// Reuses a despawned instance of the prefab, else makes one under the pool.
        /// </summary>
        public Transform Spawn(Transform prefab)
        {
            Transform instance = prefabs.Keys.FirstOrDefault(i => prefabs[i] == prefab && !spawned.Contains(i));
            if (instance == null)
            {
                instance = new GameObject(prefab.name + "(Clone)").transform;
                instance.SetParent(transform);
                prefabs[instance] = prefab;
            }
            spawned.Add(instance);
            instance.gameObject.SetActive(true);
            return instance;
        }

        public bool IsSpawned(Transform instance)
        {
            return spawned.Contains(instance);
        }

        public void Despawn(Transform instance)
        {
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
        }
    }
}
