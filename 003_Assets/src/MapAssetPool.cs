/*
 * Builds spawn pools for every prefab in several Resources folders, then raises OnInitFinished.
 * myStart begins the work only on its first call. Each later call raises the callback at once. The
 * loading runs as a chain of coroutines started by their method names, in this order: items,
 * cards, traps, guns, enemies, partner icons, platforms. Each step loads one folder, registers one
 * prefab pool per frame through InitPool, and then starts the next step. The items, trackPool and
 * numberPool fields are reused by every step, so each step overwrites what the previous one left
 * there.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using System;

public class MapAssetPool : MarsSingelton<MapAssetPool>
{
    public delegate void OnInitFinishedDelegate();
    
    private SpawnPool spawnPool;
    private PrefabPool trackPool;
    private PrefabPool numberPool;
    private AssetBundleRequest track;
    private AssetBundle bundle;
    
    private UnityEngine.Object[] items = null;
    
    private bool hasInit;
    public OnInitFinishedDelegate OnInitFinished;
    
    public void myStart()
    {
        // The UI init callbacks run on every call, whether or not the pools are already built.
        if (UIManager.Instance.InitScore != null)
            UIManager.Instance.InitScore();
        
        if (UIManager.Instance.InitHoly != null)
            UIManager.Instance.InitHoly();

        if (!hasInit)
        {
            // spawnPool must be assigned before the chain starts, because every InitPool call
            // reads it.
            spawnPool = GameManager.Instance.spawnPool;
            // The coroutine is started by its name string, so renaming any step method breaks the
            // chain without a compile error.
            StartCoroutine("DownloadAB");
            hasInit = true;
                
        }
        else
        {
            if (OnInitFinished != null)
                OnInitFinished();
        }        
    }
    public IEnumerator DownloadAB()
    {
        items = Resources.LoadAll<Transform>("Items_M");
        // Yielding a plain object makes Unity resume on the next frame. The load itself has
        // already finished by this point.
        yield return items;
        for (int i = 0; i < items.Length; i++)
        {
            trackPool = new PrefabPool(items[i] as Transform);
            // Each item prefab preloads 1 instance and is capped at 10 without FIFO reuse.
            // Despawned instances above 10 are culled after 5 seconds, at most 5 per pass.
            InitPool(trackPool, 1, true, false, 10, true, 10, 5, 5);
            // Waiting one frame per prefab spreads pool creation over several frames instead of
            // doing it all in one.
            yield return null;
        }
        // A full collection is forced once, after the first folder is pooled.
        GC.Collect();
        StartCoroutine("DownloadCards");
    }
    public IEnumerator DownloadCards()
    {
        items = null;
        items = Resources.LoadAll<Transform>("Card");
        yield return items;
        for (int i = 0; i < items.Length; i++)
        {
            numberPool = new PrefabPool(items[i] as Transform);
            InitPool(numberPool, 1, true, false, 10, true, 10, 5, 5);
            yield return null;
        }
        StartCoroutine("DownLoadTraps");
    }
    public IEnumerator DownLoadTraps()
    {
        items = null;
        items = Resources.LoadAll<Transform>("TrapResources");
        yield return items;
        for (int i = 0; i < items.Length; i++)
        {
            trackPool = new PrefabPool(items[i] as Transform);
            InitPool(trackPool, 1, true, false, 10, true, 10, 5, 5);
            yield return null;
        }
        StartCoroutine("DownLoadGuns");
    }
    public IEnumerator DownLoadGuns()
    {
        items = null;
        items = Resources.LoadAll<Transform>("GunResources");
        yield return items;
        for (int i = 0; i < items.Length; i++)
        {
            trackPool = new PrefabPool(items[i] as Transform);
            // Guns get tight limits: a cap of 2, culling above 2 after 1 second, and 1 instance
            // per pass.
            InitPool(trackPool, 1, true, false, 2, true, 2, 1, 1);
            yield return null;
        }
        yield return null;
        StartCoroutine("DownLoadEnemys");
    }
    
    public IEnumerator DownLoadEnemys()
    {
        items = null;
        items = Resources.LoadAll<Transform>("EnemyResources");
        yield return items;
        for (int i = 0; i < items.Length; i++)
        {
            trackPool = new PrefabPool(items[i] as Transform);
            // Enemies may reach 50 live instances, but idle copies are culled down toward 10.
            InitPool(trackPool, 1, true, false, 50, true, 10, 5, 5);
            yield return null;
        }
        StartCoroutine("DownLoadPartnerIcon");
    }
    
    public IEnumerator DownLoadPartnerIcon()
    {
        items = null;
        items = Resources.LoadAll<Transform>("PartnerICON");
        for (int i = 0; i < items.Length; i++)
        {
            trackPool = new PrefabPool(items[i] as Transform);
            InitPool(trackPool, 1, true, false, 2, true, 2, 1, 1);
            yield return null;
        }
        StartCoroutine("DownLoadPlatform");
    }
    
    public IEnumerator DownLoadPlatform()
    {
        items = null;
        items = Resources.LoadAll<Transform>("Platforms");
        for (int i = 0; i < items.Length; i++)
        {
            trackPool = new PrefabPool(items[i] as Transform);
            InitPool(trackPool, 1, true, false, 2, true, 2, 1, 1);
            yield return null;
        }
        yield return null;
        // The finish callback fires only here, after the last folder has been pooled.
        if (OnInitFinished != null)
            OnInitFinished();
    }
    
    
    
    /// <summary>
    /// This overload uses fixed settings: preload 1, a cap of 5, and culling above 10 after 5
    /// seconds, 5 per pass.
    /// </summary>
    private void InitPool(PrefabPool pool)
    {
        if (!spawnPool._perPrefabPoolOptions.Contains(pool))//确定预处理池中没有该预制
        {
            pool.preloadAmount = 1;//初始数量
            pool.limitInstances = true;//是否限制实例化数量
            pool.limitFIFO = false;//当限制开启时，尽量满足实例化需求，若池中已存在，直接返回
            pool.limitAmount = 5;//限制的实例化数量
            pool.cullDespawned = true;//开始不用的时候是否销毁，不会销毁池中的对象。
            pool.cullAbove = 10;//不用的实例化个数超过这个值是，开始销毁，直接到这个值
            pool.cullDelay = 5;//不用的时候开始计时，过了计时销毁
            pool.cullMaxPerPass = 5;//一次可以销毁对象个数
            spawnPool._perPrefabPoolOptions.Add(pool);//将该对象池信息添加到引用池对象的父对象池对象上
            spawnPool.CreatePrefabPool(//创建引用池
            spawnPool._perPrefabPoolOptions[spawnPool.Count]);
        }
    }
    
    /// <summary>
    /// Copies the given settings onto the pool and registers it once. A pool already in the options
    /// list is left unchanged.
    /// </summary>
    private void InitPool(PrefabPool pool, int _preloadAmount, bool _limitInstances, bool _limitFIFO, int _limitAmount,
                                                                            bool _cullDespawned, int _cullAbove, int _cullDelay, int _cullMaxPerPass)
    {
        if (!spawnPool._perPrefabPoolOptions.Contains(pool))//确定预处理池中没有该预制
        {
            pool.preloadAmount = _preloadAmount;//初始数量
            pool.limitInstances = _limitInstances;//是否限制实例化数量
            pool.limitFIFO = _limitFIFO;//当限制开启时，尽量满足实例化需求，若池中已存在，直接返回
            pool.limitAmount = _limitAmount;//限制的实例化数量
            pool.cullDespawned = _cullDespawned;//开始不用的时候是否销毁，不会销毁池中的对象。
            pool.cullAbove = _cullAbove;//不用的实例化个数超过这个值是，开始销毁，直接到这个值
            pool.cullDelay = _cullDelay;//不用的时候开始计时，过了计时销毁
            pool.cullMaxPerPass = _cullMaxPerPass;//一次可以销毁对象个数
            spawnPool._perPrefabPoolOptions.Add(pool);//将该对象池信息添加到引用池对象的父对象池对象上
            spawnPool.CreatePrefabPool(//创建引用池
            spawnPool._perPrefabPoolOptions[spawnPool._perPrefabPoolOptions.Count-1]);
        }
    }
}
