using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The run's hub: the hero, the camera and the map layer, the enemies, bosses, traps and coins
/// out on the map, the run's counters, flags and gun, and the enemy-count and open-door events.
/// </summary>
public class GameInfo : MarsSingelton<GameInfo>
{
    public class RoleInfo
    {
        public Transform m_Character;
        public CharacterSystem m_System;
        public Transform m_characterModel;
    }

    public class EnemyInfo
    {
        public EnemyStatus status;
    }

    public class BossInfo
    {
        public BossSystem system;
    }

    public class TrapInfo
    {
        public Transform trapTrans;
        public TrapSpawnManager manager;
    }

    public class BaobaoInfo
    {
        public int petID;
        public Transform baobao;
        public PetBase pet;
    }

    public delegate void OpenDoorHandler();

    public delegate void EnemyCountHandler(int _count);

    /// <summary>
    /// Opens the current map's door: the last door enabled is the one opened.
    /// </summary>
    public OpenDoorHandler OnOpenDoor;

    private EnemyCountHandler OnEnemyCount;

    public RoleInfo role;

    public Dictionary<Transform, EnemyInfo> currentEnemys = new Dictionary<Transform, EnemyInfo>();

    public Dictionary<Transform, BossInfo> currentBosses = new Dictionary<Transform, BossInfo>();

    public List<TrapInfo> currentTraps = new List<TrapInfo>();

    /// <summary>
    /// The parkour coins out on the map.
    /// </summary>
    public List<Transform> goldList = new List<Transform>();

    /// <summary>
    /// Items got since the bag was last opened: guns by index, pets by index + 1001, headgear by
    /// index + 1101.
    /// </summary>
    public List<int> newObjs = new List<int>();

    public BaobaoInfo m_baobao;

    public PropsJiaziBehaviour Jiazi { get; private set; }

    public bool IsEndLess { get; set; }

    public bool IsTryRide { get; set; }

    public bool IsTryGun { get; set; }

    public int TryGunIndex { get; set; }

    public int CurUsedGunIndex { get; set; }

    public bool IsPlayEnemyAI { get; private set; }

    /// <summary>
    /// While set, parkour coins near the hero fly to it.
    /// </summary>
    public bool isCitie { get; private set; }

    private Camera m_camera;

    private Transform m_bat;

    private Transform m_long;

    private WomenNPC m_npc;

    private List<EnemySpawnManager> enemySpawnPoints = new List<EnemySpawnManager>();

    private List<Transform> enemyGolds = new List<Transform>();

    private List<Transform> deadObjs = new List<Transform>();

    private int currentScore;

    private int currentGold;

    private int currentHoly;

    private int currentGem;

    /// <summary>
    /// Enemies of the current fight not yet killed.
    /// </summary>
    private int enemyCount;

    /// <summary>
    /// -1 until a gun is set up: the hero then carries the role's saved gun.
    /// </summary>
    private int currentGunIndex = -1;

    #region 角色
    /// <summary>
    /// The collider centre and its radius are taken as well, but nothing reads them back.
    /// </summary>
    public void RegisterRole(Transform _character, Transform _collider, float _colliderRadius, Transform _characterModel)
    {
        role = new RoleInfo();
        role.m_Character = _character;
        role.m_System = _character.GetComponent<CharacterSystem>();
        role.m_characterModel = _characterModel;
    }

    /// <summary>
    /// Destroys the hero (at the end of the frame) and forgets it.
    /// </summary>
    public void ReleaseRole()
    {
        if (role != null && role.m_Character != null)
        {
            Destroy(role.m_Character.gameObject);
        }
        role = null;
    }

    /// <summary>
    /// A trial gun is only lent for a fight, so only the role's own choice is saved. The hero
    /// re-equips in fight mode; in parkour it has no gun to change.
    /// </summary>
    public void SetUpGun(int _index)
    {
        currentGunIndex = _index;
        if (!IsTryGun)
        {
            MarsSingelton<DataManager>.Instance.RoleCurrentGunIndex = _index;
        }
        if (role != null)
        {
            role.m_System.SetUpGun(_index);
        }
    }

    public int GetCurrentGunIndex()
    {
        if (currentGunIndex < 0)
        {
            return MarsSingelton<DataManager>.Instance.RoleCurrentGunIndex;
        }
        return currentGunIndex;
    }

    /// <summary>
    /// The role's headgear, saved with the role; -1 is none.
    /// </summary>
    public int HeadIndex
    {
        get { return MarsSingelton<DataManager>.Instance.RoleCurrentHeadIndex; }
        set { MarsSingelton<DataManager>.Instance.RoleCurrentHeadIndex = value; }
    }
    #endregion

    #region 场景
    public void RegisterCamera(Camera _camera)
    {
        m_camera = _camera;
    }

    public Transform GetCameraTransform()
    {
        if (m_camera == null)
        {
            return null;
        }
        return m_camera.transform;
    }

    /// <summary>
    /// Layer 1 of the front map, the one the hero plays on, so what is parented to it scrolls with
    /// the level. Null (the scene root) while there is no map.
    /// </summary>
    public Transform GetMapLayerOne()
    {
        MapSpawnManager mapManager = MarsSingelton<GameManager>.Instance.theMapManager;
        if (mapManager == null || mapManager.m_Maps.Count == 0 || mapManager.m_Maps[0] == null)
        {
            return null;
        }
        return mapManager.m_Maps[0].m_GameLayers[1].LayerObject;
    }

    public void RegistJiazi(PropsJiaziBehaviour _jiazi)
    {
        Jiazi = _jiazi;
    }

    public void RegisterBat(Transform _bat)
    {
        m_bat = _bat;
    }

    public void RegisterLong(Transform _long)
    {
        m_long = _long;
    }

    public void ClearLong()
    {
        m_long = null;
    }

    public void RegisterNPC(WomenNPC _npc)
    {
        m_npc = _npc;
    }

    public void RegisterGroundBaobao(int _petID, Transform _baobao, PetBase _pet)
    {
        m_baobao = new BaobaoInfo();
        m_baobao.petID = _petID;
        m_baobao.baobao = _baobao;
        m_baobao.pet = _pet;
    }
    #endregion

    #region 敌人
    public void RegisterEnemySpawnPoint(EnemySpawnManager _spawnPoint)
    {
        if (!enemySpawnPoints.Contains(_spawnPoint))
        {
            enemySpawnPoints.Add(_spawnPoint);
        }
    }

    /// <summary>
    /// The fight's spawn points drop their enemy lists and are forgotten; the next fight's points
    /// register when enabled.
    /// </summary>
    public void ResetEnemySpawnPoint()
    {
        for (int i = 0; i < enemySpawnPoints.Count; i++)
        {
            if (enemySpawnPoints[i] != null)
            {
                enemySpawnPoints[i].Reset();
            }
        }
        enemySpawnPoints.Clear();
    }

    /// <summary>
    /// Each enemy spawned adds one to the fight's count.
    /// </summary>
    public void RegisterEnemy(Transform _enemy)
    {
        EnemyInfo info = new EnemyInfo();
        info.status = _enemy.GetComponent<EnemyStatus>();
        currentEnemys[_enemy] = info;
        enemyCount++;
        SendEnemyCount();
    }

    /// <summary>
    /// A killed enemy leaves the count; at zero the listener ends the fight.
    /// </summary>
    public void RemoveEnemy(Transform _enemy)
    {
        if (currentEnemys.Remove(_enemy))
        {
            enemyCount--;
            SendEnemyCount();
        }
    }

    /// <summary>
    /// Enemies still standing go back to the pool; the count is left as it is.
    /// </summary>
    public void ClearEnemy()
    {
        DespawnAll(new List<Transform>(currentEnemys.Keys));
        currentEnemys.Clear();
    }

    public void SetEnemyCountEvent(EnemyCountHandler _event)
    {
        OnEnemyCount = null;
        OnEnemyCount += _event;
    }

    /// <summary>
    /// A new fight counts from zero; its enemies add themselves as they spawn.
    /// </summary>
    public void ResetEnemyTotalCount()
    {
        enemyCount = 0;
    }

    // Debug keys: one more or one fewer enemy to beat, or back to those standing.
    public void UpEnemy()
    {
        enemyCount++;
        SendEnemyCount();
    }

    public void DownEnemy()
    {
        if (enemyCount > 0)
        {
            enemyCount--;
            SendEnemyCount();
        }
    }

    public void ResetEnemy()
    {
        enemyCount = currentEnemys.Count;
        SendEnemyCount();
    }

    private void SendEnemyCount()
    {
        if (OnEnemyCount != null)
        {
            OnEnemyCount(enemyCount);
        }
    }

    public void StartEnemyAI()
    {
        IsPlayEnemyAI = true;
    }

    public void StopEnemyAI()
    {
        IsPlayEnemyAI = false;
    }

    public void SetOpenDoorEvent(OpenDoorHandler _event)
    {
        OnOpenDoor = null;
        OnOpenDoor += _event;
    }

    public void AddDeadObj(Transform _deadObj)
    {
        deadObjs.Add(_deadObj);
    }

    /// <summary>
    /// The bodies left by killed enemies go back to the pool.
    /// </summary>
    public void ClearDeadObjs()
    {
        DespawnAll(deadObjs);
    }
    #endregion

    #region Boss
    /// <summary>
    /// A boss registers itself where it starts, so shots find its status.
    /// </summary>
    public void RegisterBoss(Transform _boss, BossSystem _system)
    {
        BossInfo info = new BossInfo();
        info.system = _system;
        currentBosses[_boss] = info;
    }

    public void RemoveBoss(Transform _boss)
    {
        currentBosses.Remove(_boss);
    }

    public void ClearBoss()
    {
        currentBosses.Clear();
    }

    /// <summary>
    /// No file of the project registers a boss spawn point, so there is nothing to remove here.
    /// </summary>
    public void RemoveBossSpawnPoints()
    {
    }
    #endregion

    #region 陷阱
    public void RegisterTrap(Transform _trap, TrapSpawnManager _manager)
    {
        TrapInfo info = new TrapInfo();
        info.trapTrans = _trap;
        info.manager = _manager;
        currentTraps.Add(info);
    }

    /// <summary>
    /// Forgets a trap its manager took back.
    /// </summary>
    public void RemoveTrap(Transform _trap)
    {
        int index = FindTrap(_trap);
        if (index >= 0)
        {
            currentTraps.RemoveAt(index);
        }
    }

    /// <summary>
    /// An unknown trap is left alone.
    /// </summary>
    public void KillTrap(Transform _trap)
    {
        int index = FindTrap(_trap);
        if (index >= 0)
        {
            KillTrap(currentTraps[index]);
        }
    }

    /// <summary>
    /// The trap's manager plays its death and takes it back, if it is still out of the pool.
    /// </summary>
    public void KillTrap(TrapInfo _trap)
    {
        currentTraps.Remove(_trap);
        if (MarsSingelton<GameManager>.Instance.spawnPool.IsSpawned(_trap.trapTrans))
        {
            _trap.manager.KillTrap();
        }
    }

    public void KillTrapALL()
    {
        while (currentTraps.Count > 0)
        {
            KillTrap(currentTraps[0]);
        }
    }

    private int FindTrap(Transform _trap)
    {
        for (int i = 0; i < currentTraps.Count; i++)
        {
            if (currentTraps[i].trapTrans == _trap)
            {
                return i;
            }
        }
        return -1;
    }
    #endregion

    #region 金币
    public void RemoveGold(Transform _gold)
    {
        goldList.Remove(_gold);
    }

    public void RemoveAllGold()
    {
        DespawnAll(goldList);
    }

    public void AddEnemyGold(Transform _gold)
    {
        enemyGolds.Add(_gold);
    }

    public void RemoveEnemyGold(Transform _gold)
    {
        enemyGolds.Remove(_gold);
    }

    public void RemoveAllEnemyGold()
    {
        DespawnAll(enemyGolds);
    }

    /// <summary>
    /// Sends each one still out back to the pool and empties the list.
    /// </summary>
    private void DespawnAll(List<Transform> _list)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i] != null)
            {
                CTransform.Despawn(_list[i]);
            }
        }
        _list.Clear();
    }
    #endregion

    #region 本局数据
    /// <summary>
    /// Starts a run from zero: no score, coins, holy or gems, no magnet, and no gun lent from the
    /// last run.
    /// </summary>
    public void InitPlayerInfo()
    {
        currentScore = 0;
        currentGold = 0;
        currentHoly = 0;
        currentGem = 0;
        isCitie = false;
        IsTryGun = false;
        currentGunIndex = -1;
    }

    public void AddCurrentScore(int _score)
    {
        currentScore += _score;
    }

    public int GetCurrentScore()
    {
        return currentScore;
    }

    /// <summary>
    /// Parkour coins toward the next holy; CharacterSystem turns 20 into one holy.
    /// </summary>
    public void AddCurrentGold()
    {
        currentGold++;
    }

    public int GetCurrentGold()
    {
        return currentGold;
    }

    public void ResetCurrentGold()
    {
        currentGold = 0;
    }

    public void AddCurrentHoly(int _count = 1)
    {
        currentHoly += _count;
    }

    public int GetCurrentHoly()
    {
        return currentHoly;
    }

    public void AddCurrentGem()
    {
        currentGem++;
    }

    public int GetCurrentGem()
    {
        return currentGem;
    }

    public void BeginCitie()
    {
        isCitie = true;
    }

    public void EndCitie()
    {
        isCitie = false;
    }

    public void AddNewObj(int _objIndex)
    {
        if (!newObjs.Contains(_objIndex))
        {
            newObjs.Add(_objIndex);
        }
    }

    public void ClearNewObj()
    {
        newObjs.Clear();
    }
    #endregion
}
