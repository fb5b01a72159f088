/*
 * Spawns a fight level's enemies along a chain of waypoints and keeps each live enemy patrolling
 * between two neighbouring points. On enable in the Fight state, it clears its list, reads the
 * game level, registers with GameInfo and copies wayPoints into enemyPoints. Update then spawns
 * one enemy per frame while there are fewer enemies than gaps between points. Enemy n is placed at
 * wayPoints[n] and patrols between enemyPoints[n-1] and enemyPoints[n]. RemoveEnemy drops a point
 * and rewires the remaining patrols.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一关所用到的敌人管理器 
/// </summary>
public class EnemySpawnManager : MarsBehaviour
{
    /// <summary>
    /// 关卡
    /// </summary>
    public enum EnemySpawnManagerLevel
    {
        Level_0 = 0,
        Level_1 = 1,
        Level_2 = 2,
        Level_3 = 3,
        Level_4 = 4,
        Level_5 = 5,
        Level_6 = 6,
        Level_7 = 7
    }

    /// <summary>
    /// 敌人路径点
    /// </summary>

    [System.Serializable]
    public class CEnemy
    {
        private bool m_isInit;
        private int enemyID;
        public Transform m_enemy;
        public Transform m_partrolpoint;

        /// <summary>
        /// 构造方法
        /// </summary>
        public CEnemy()
        {
            m_isInit = false;
            m_enemy = null;
        }

        /// <summary>
        /// 初始化敌人
        /// </summary>
        /// <param name="thePos"></param>
        public void InitEnemy(int levelIndex, Vector3 thePos)
        {
            // An enemy that is already assigned, for example through InitEnemyInfo, is kept and
            // only marked as initialised.
            if (m_enemy == null)
            {
                // Levels above 7 are capped at 7. For example, level 10 asks DataManager for an
                // enemy ID with index 7.
                int realyIndex = levelIndex < 8 ? levelIndex : 7;
                enemyID = MarsSingelton<DataManager>.Instance.GetOneFightEnemyID(realyIndex);

                this.m_enemy = CTransform.Instantiate(
                                    MarsSingelton<GameManager>.Instance.spawnPool, 
                                    MarsSingelton<GameObjList>.Instance.GetEnemyTransformByID(enemyID),
                                    thePos, Quaternion.identity);
            }

            m_isInit = true;
        }

        public void InitEnemyInfo(GameObjList.EnemyTemp _enemy)
        {
            m_enemy = _enemy.temp;
        }

        public bool GetIsInit()
        {
            return m_isInit;
        }
    }

    public EnemySpawnManagerLevel manageLevel;


    /// <summary>
    /// 地图上的巡逻点
    /// </summary>

    [HideInInspector]
    public List<Transform> wayPoints = new List<Transform>();

    /// <summary>
    /// 敌人巡逻点
    /// </summary>

    public List<Transform> enemyPoints = new List<Transform>();

    private List<CEnemy> m_curEnemys = new List<CEnemy>();

    /// <summary>
    /// 当前巡逻点索引
    /// </summary>

    private int m_indexOfWaypoint;
    private int m_indexOfEnemy;
    private bool isInit = false;
    private Transform myTransform;

    private GameInfo.EnemyInfo m_NewEnemyInfo;

    private AIEnemyController m_ai;

    private EnemySystem m_system;

    private int currentLevelIndex;
    void OnEnable()
    {
        if (MarsSingelton<GameManager>.Instance.GetGameState() == GameState.Fight)
        {

            myTransform = transform;
            Reset();

            //初始化当前关卡中的敌人
            currentLevelIndex = MarsSingelton<GameManager>.Instance.globalData.GameLevel;


            //关联当前关卡
            MarsSingelton<GameInfo>.Instance.RegisterEnemySpawnPoint(this);

            ResetEnemyPoints();

            // Starts at 1 so the first spawn has point 0 behind it to patrol from.
            m_indexOfWaypoint = 1;
            m_indexOfEnemy = 1;
            enemyCount = 0;
        }
    }

    private void ResetEnemyPoints()
    {
        enemyPoints.Clear();

        for (int i = 0; i < wayPoints.Count; i++)
        {
            enemyPoints.Add(wayPoints[i]);
        }
    }

    /// <summary>
    /// Performs the same reset as OnEnable, but without the Fight-state check or the GameInfo
    /// registration.
    /// </summary>
    public void ResetEnemyPoint()
    {
        Reset();

        //初始化当前关卡中的敌人
        currentLevelIndex = MarsSingelton<GameManager>.Instance.globalData.GameLevel;

        ResetEnemyPoints();

        m_indexOfWaypoint = 1;
        m_indexOfEnemy = 1;
        enemyCount = 0;
    }

    public void Reset()
    {
        ClearEnemy();
    }

    private int enemyCount;
    // Update is called once per frame
    void Update()
    {
        // N points give N-1 gaps, so at most N-1 enemies spawn, and only while the first point's x
        // is 15 or less. For example, 4 points spawn 3 enemies, at wayPoints 1, 2 and 3.
        if (enemyCount < enemyPoints.Count - 1)
        {
            if (enemyPoints[0].position.x <= 15)
            {
                SpawnOneEnemy(m_indexOfWaypoint);
            }
        }
    }

    private void SpawnOneEnemy(int _indexOfPoint)
    {
        //初始化敌人
        CEnemy thecEnemy = new CEnemy();
        thecEnemy.InitEnemy(
            currentLevelIndex,
            wayPoints[_indexOfPoint].position);
        thecEnemy.m_enemy.parent = myTransform;


        //初始化敌人路径点
        m_ai = thecEnemy.m_enemy.GetComponent<AIEnemyController>();
        // Enemy n patrols between points n-1 and n. For example, the first enemy patrols between
        // points 0 and 1.
        m_ai.PatrolPoint2 = enemyPoints[_indexOfPoint];
        m_ai.PatrolPoint1 = enemyPoints[_indexOfPoint - 1];
        m_ai = null;

        //初始化敌人预制

        m_system = thecEnemy.m_enemy.GetComponent<EnemySystem>();
        m_system.SetSpawnManager(this);
        m_system.SetEnemyInfo(thecEnemy);
        m_system = null;

        MarsSingelton<GameInfo>.Instance.RegisterEnemy(thecEnemy.m_enemy);

        if (m_indexOfEnemy < enemyPoints.Count - 1)
        {
            m_indexOfEnemy++;
        }

        m_curEnemys.Add(thecEnemy);


        m_indexOfWaypoint++;

        enemyCount++;
    }



    /// <summary>
    /// 删除其中一个马上死亡的敌人的巡逻点
    /// </summary>
    /// <param name="_enemy"></param>
    public void RemoveEnemy(CEnemy _enemy)
    {
        // Removing one point keeps one gap per remaining enemy. If the enemy is last in the list,
        // the second-to-last point goes, so the final point stays as the end of the chain. An
        // enemy at list index i otherwise loses point i+1. For example, with points A B C D and
        // three enemies, removing enemy 1 drops C and leaves A B D.
        int index = m_curEnemys.IndexOf(_enemy);

        if (index == m_curEnemys.Count - 1)
        {
            enemyPoints.RemoveAt(enemyPoints.Count - 2);
        }
        else
        {
            enemyPoints.RemoveAt(index + 1);
        }


        //删除该敌人
        RemoveOneEnemy(_enemy);

        m_indexOfEnemy--;

        // Reassigns each remaining enemy i to points i and i+1, so the pairs follow the shortened
        // chain.
        for (int i = 0; i < m_curEnemys.Count; i++)
        {
            m_curEnemys[i].m_enemy.GetComponent<AIEnemyController>().PatrolPoint1 = enemyPoints[i];
            m_curEnemys[i].m_enemy.GetComponent<AIEnemyController>().PatrolPoint2 = enemyPoints[i + 1];
        }
    }


    private void RemoveOneEnemy(CEnemy _enemy)
    {
        m_curEnemys.Remove(_enemy);
    }


    public void RemoveEnemyAt(int _index)
    {
        m_curEnemys.RemoveAt(_index);
    }


    /// <summary>
    /// Only the bookkeeping list changes here; the enemy objects are not despawned.
    /// </summary>
    public void ClearEnemy()
    {
        m_curEnemys.Clear();
    }
}
