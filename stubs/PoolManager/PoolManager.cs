// Stand-in for the object-pool plug-in's PoolManager: the scene's spawn pools, found by name.
using System.Collections.Generic;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPools Pools = new SpawnPools();
    }

    /// <summary>The pools by the name of their GameObject; a pool registers itself in Awake.</summary>
    public sealed class SpawnPools
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>The pool of that name, or null when there is none.</summary>
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                pools.TryGetValue(poolName, out pool);
                return pool;
            }
        }

        internal void Add(SpawnPool pool) { pools[pool.name] = pool; }

        internal void Remove(SpawnPool pool)
        {
            if (this[pool.name] == pool) pools.Remove(pool.name);
        }
    }
}
