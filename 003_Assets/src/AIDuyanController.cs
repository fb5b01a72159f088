/*
 * Drives a boss through alternating fight and rest phases on the physics step, steering it along
 * the x axis toward the player and picking melee, ranged or skill attacks. OnEnable resolves the
 * DuyanSystem and the player references, and the first FixedUpdate in which the boss can be
 * controlled starts the first fight phase. A fight phase lasts until the distance summed from
 * DuyanSystem.GetFrameDistance reaches maxMoveDistance. A random rest measured in seconds follows,
 * and then a new phase begins. Attack and skill cooldowns are counted in physics steps and only
 * tick while the boss animation is idle.
 */
using UnityEngine;
// Boss-妲妖暴走状态
public class AIDuyanController : MarsBehaviour
{
    public enum AIDuyanState
    {
        AI_Fight,
        AI_Rest,
        AI_Default,
    }

    public AIDuyanState duyanState;
    //bossSystem和duyanSystem一样，用bossSystem是为了统一用父对象管理boss，AI指令需要获取对象管理器初始化
    public BossSystem bossSystem;

    // 最大前进距离
    public float maxMoveDistance;
    // 最小/最大休息时间
    public int minRestTime;
    public int maxRestTime;
    // 巡逻路线
    public Transform patrolPointL;
    public Transform patrolPointR;

    // 攻击间隔
    public int attackInterval;
    // 技能间隔
    public int magicInterval;
    // 近战攻击距离
    public float attackDistanceM;
    // 远程攻击距离 最小
    public float attackDistanceLMin;
    // 远程攻击距离 最大
    public float attackDistanceLMax;

    private Transform myTransform
    {
        set;
        get;
    }
    private Transform targetTransform
    {
        set;
        get;
    }
    private CharacterSystem targetSystem
    {
        set;
        get;
    }
    private DuyanSystem duyanSystem
    {
        set;
        get;
    }
    // 当前前进距离
    private float currentMoveDistance;
    // 当前休息时间
    private float currentRestTime;
    // 当前距离
    private float currentDistance;
    // 当前技能间隔
    private int currentFightTime;
    private int currentMagicTime;
    // 是否开始
    private bool isBegin;
    // 向量
    private Vector3 currentDirection;

    void OnEnable()
    {
        // bossSystem must be a DuyanSystem: the as-cast yields null otherwise, and the next access
        // to duyanSystem throws.
        duyanSystem = bossSystem as DuyanSystem;
        myTransform = this.transform;
        targetTransform = MarsSingelton<GameInfo>.Instance.role.m_Character;
        targetSystem = MarsSingelton<GameInfo>.Instance.role.m_System;

        duyanState = AIDuyanState.AI_Default;
        // The inspector value of attackDistanceM is replaced here by the attacker's own reach, so
        // the melee band always matches the attack component.
        attackDistanceM = duyanSystem.attacker.attackDistance;
        
        currentMoveDistance = 0;
        currentRestTime = 0;
        currentFightTime = 0;
        // Starting the skill counter at a full interval delays the first skill, while a
        // currentFightTime of zero lets the first attack fire as soon as the player is inside a
        // band.
        currentMagicTime = magicInterval;
        isBegin = false;
    }

    void FixedUpdate()
    {
        if (!duyanSystem.canControl)
        {
            return;
        }

        // Runs once, on the first controllable step, leaving AI_Default. It comes before the death
        // check, so the phase begins even if the player is already dead.
        if (!isBegin)
        {
            BeginFight();
            isBegin = true;
        }

        if (targetSystem.ctrlCharacterState == ControlCharacterState.Fight_Dead)
        {
            return;
        }

        HandleDuyanState();
    }

    // AI的移动和战斗
    #region 
    private void HandleDuyanState()
    {
        switch (duyanState)
        {
            case AIDuyanState.AI_Rest:
                {
                    if (currentRestTime > 0)
                    {
                        // Time.deltaTime inside FixedUpdate is the fixed step, so the rest counts
                        // down in seconds, unlike the step-counted attack intervals.
                        currentRestTime -= Time.deltaTime;
                    }
                    else
                    {
                        BeginFight();
                    }
                }
                break;
            case AIDuyanState.AI_Fight:
                {
                    if (currentMoveDistance < maxMoveDistance)
                    {
                        currentMoveDistance += duyanSystem.GetFrameDistance();
                        HandleFight();
                    }
                    else
                    {
                        BeginRest();
                    }

                }
                break;
        }
    }

    private void BeginRest()
    {
        // Unity's integer Random.Range excludes the maximum, so with 2 and 5 the rest lasts 2, 3
        // or 4 seconds.
        currentRestTime = Random.Range(minRestTime, maxRestTime);
        duyanState = AIDuyanState.AI_Rest;
        duyanSystem.Idle();
    }

    private void BeginFight()
    {
        // Resetting currentFightTime makes the first attack of every phase immediate, while the
        // skill counter carries over from the previous phase.
        currentMoveDistance = 0;
        currentFightTime = 0;
        duyanState = AIDuyanState.AI_Fight;
    }

    private void HandleFight()
    {
        // Only horizontal distance counts, so a height difference never keeps the boss from
        // attacking.
        currentDistance = Mathf.Abs(myTransform.position.x - targetTransform.position.x);
        if (myTransform.position.x > targetTransform.position.x)
        {
            currentDirection = Vector3.left;
        }
        else
        {
            currentDirection = Vector3.right;
        }
        duyanSystem.SetDirection(currentDirection);
        // 移动
        if (currentDistance > attackDistanceLMax || (currentDistance < attackDistanceLMin && currentDistance > attackDistanceM))
        {
            duyanSystem.Run(currentDirection);
        }
        else
        {
            duyanSystem.Idle();
        }

        // 释放技能
        if (duyanSystem.GetAnimState() == DuyanSystem.controlAnimState.Boss_Idle)
        {
            if (currentMagicTime <= 0)
            {
                duyanSystem.PreAttackMagic();
                currentMagicTime = magicInterval;
            }
            else
            {
                currentMagicTime--;
            }
            // 攻击
            if (currentFightTime <= 0)
            {
                // The ranged band is checked first. At a distance in neither band the counter
                // stays at zero, so an attack fires on the first idle step in which the player
                // enters one.
                if (currentDistance <= attackDistanceLMax && currentDistance >= attackDistanceLMin)
                {
                    duyanSystem.AttackL();
                    currentFightTime = attackInterval;
                }
                else if (currentDistance <= attackDistanceM)
                {
                    duyanSystem.AttackM();
                    currentFightTime = attackInterval;
                }
            }
            else
            {
                currentFightTime--;
            }
        }
        
    }


    #endregion

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // The spheres show radii around the boss, while the AI compares only x distance.
        Gizmos.DrawWireSphere(transform.position, attackDistanceLMin);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, attackDistanceLMax);
    }
}
