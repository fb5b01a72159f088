// Stand-in for the object-pool plug-in's PrefabPool: one prefab's instances and the options its pool honours.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        /// <summary>Instances made when the pool is created, parked despawned.</summary>
        public int preloadAmount = 1;
        /// <summary>With limitInstances, no more than limitAmount instances exist; at the limit, limitFIFO
        /// reuses the oldest spawned one, otherwise Spawn gives null.</summary>
        public bool limitInstances;
        public bool limitFIFO;
        public int limitAmount = 100;
        /// <summary>With cullDespawned, despawned instances above cullAbove are destroyed cullDelay seconds
        /// later, at most cullMaxPerPass at a time.</summary>
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;

        internal readonly Transform prefab;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        internal float cullAt = -1f;

        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        /// <summary>Forgets instances destroyed by others (with a parent or a scene).</summary>
        internal void Prune()
        {
            spawned.RemoveAll(t => !t);
            despawned.RemoveAll(t => !t);
        }
    }
}
