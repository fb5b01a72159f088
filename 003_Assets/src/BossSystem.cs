/*
 * Abstract base that ties a boss's motor, status, animation and attacker together and holds shared
 * state such as facing, controllability and reward counts. Init caches transforms, registers the
 * boss with GameInfo, caches the player and starts with control off. BeginAI and EndAI toggle
 * canControl. InitBossInfo reads health and reward counts from DataManager and pushes the health
 * into BossStatus, and DeathAward spawns the rewards. Concrete bosses supply the entrance, idle,
 * run and death behaviour.
 */
using UnityEngine;

/// <summary>
/// boss构造类，通过构件连接器获取相应对象
/// </summary>
[RequireComponent (typeof(BossMotor))]
[RequireComponent (typeof(BossStatus))]
[RequireComponent (typeof(BossAnimation))]
public abstract class BossSystem : MarsBehaviour
{
    //boss通过 boss攻击对象攻击玩家
    //角色通过自己对象攻击boss
    public BossAttack attacker;
	
    public BossStatus status;

    public BossMotor motor;

    public BossAnimation animationController;

	
	/// <summary>
	/// true：right  false：left
	/// </summary>
	public bool direction;
	
    public Transform bossTrans;	

    public int orderInLayer;
	
	/*
	true:the boss can be controled
	false:the boss cann't be controled
	*/	
	public bool canControl;


    /// <summary>
    /// Set by InitBossInfo and read by DeathAward.
    /// </summary>
    protected int awardGoldCount;

    protected int awardGemCount;

    public Transform tmpGold;

    public Transform tmpGem;

    [HideInInspector]
    public Transform myTransform;

    [HideInInspector]
    public GameObject myGo;

    [HideInInspector]
    public EnemyGoldSpawnPoint goldSpawner;

    [HideInInspector]
    public Transform targetTrans;

    [HideInInspector]
    public CharacterSystem targetSystem;

    protected AudioClip sound_in;

    protected AudioClip sound_attack0;

    protected AudioClip sound_attack1;

    protected AudioClip sound_death;

    /// <summary>
    /// 预留Boss入场方法.
    /// </summary>
    public virtual void Init()
    {
        myTransform = transform;

        myGo = gameObject;

        MarsSingelton<GameInfo>.Instance.RegisterBoss(myTransform, this);

        targetTrans = MarsSingelton<GameInfo>.Instance.role.m_Character;

        targetSystem = MarsSingelton<GameInfo>.Instance.role.m_System;

        canControl = false;

        // bossTrans is optional; without it the renderer keeps its own sorting order.
        if (bossTrans != null)
        {
            bossTrans.renderer.sortingOrder = orderInLayer;
        }

        if (goldSpawner == null)
        {
            goldSpawner = this.GetInterfaceComponent<EnemyGoldSpawnPoint>();
        }
    }

    /// <summary>
    /// 设置目标方向.
    /// </summary>
    /// <param name="_direction">Direction.</param>
    public void SetDirection(Vector3 _direction)
    {
        // Only a positive x faces right; zero or negative x, including Vector3.zero, faces left.
        if (_direction.x > 0)
        {
            direction = true;

            animationController.SetDirection(true);
        }
        else
        {
            direction = false;

            animationController.SetDirection(false);
        }
    }

    /// <summary>
    /// 启动boss.
    /// </summary>
    public void BeginAI()
    {
        canControl = true;
    }

    /// <summary>
    /// 结束boss.
    /// </summary>
    public void EndAI()
    {
        canControl = false;
    }

    /// <summary>
    /// 初始化boss生命值与奖励物品.
    /// </summary>
    /// <param name="bossIndex">Boss index.</param>
    public void InitBossInfo(int bossIndex)
    {
        int health = 0;

        // Health is looked up by boss index and a level equal to FightCount plus GameLevel; e.g. 3
        // fights at level 2 gives 5.
        health = MarsSingelton<DataManager>.Instance.GetBosshealth ( bossIndex, MarsSingelton<GameRecord>.Instance.FightCount + MarsSingelton<GameManager>.Instance.globalData.GameLevel );

        awardGoldCount = MarsSingelton<DataManager>.Instance.GetBossHolyCount(bossIndex);

        awardGemCount = MarsSingelton<DataManager>.Instance.GetBossGemCount(bossIndex);

        status.SetHealth(health);
    }

    /// <summary>
    /// boss死亡后释放奖励物品.
    /// </summary>
    public void DeathAward()
    {
        SpawnAward(tmpGold, awardGoldCount);

        // At GameLevel 0 the gem award is fixed at 2 instead of the DataManager count.
        if(MarsSingelton<GameManager>.Instance.globalData.GameLevel == 0)
        {
            SpawnAward(tmpGem, 2);
        }
        else
        {
            SpawnAward(tmpGem, awardGemCount);
        }
    }

    /// <summary>
    /// 释放奖励物品.
    /// </summary>
    /// <param name="_awardGold">Award gold.</param>
    /// <param name="_awardCount">Award count.</param>
    private void SpawnAward(Transform _awardGold, int _awardCount)
    {
        // Each call creates a new GameObject at the boss position with its own
        // EnemyGoldSpawnPoint, separate from the goldSpawner field. The items spawn one unit above
        // the boss under the boss's parent.
        var go = new GameObject();

        go.transform.position = myTransform.position;

        var goldSpawner = go.AddComponent<EnemyGoldSpawnPoint>();

        goldSpawner.SpawnGolds(_awardGold, _awardCount, myTransform.position + Vector3.up, myTransform.parent);
    }

    public abstract void Ruchang();

    public abstract void Idle();

    public abstract void Run(Vector3 _direction);

    public abstract void Dead();

}
