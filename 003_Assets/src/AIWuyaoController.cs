/*
 * Runs a boss through alternating fight and rest phases on the physics step. It chases the player
 * along x, idles within melee reach, and fires two attacks on separate step-counted cooldowns. The
 * boss transform and the player references come from the WuyaoSystem rather than from GameInfo. A
 * fight phase ends once the distance summed from GetFrameDistance reaches maxMoveDistance. A
 * random rest in seconds follows, and then a new phase starts.
 */
using UnityEngine;

// Boss-妖王AI细节方法
public class AIWuyaoController : MarsBehaviour
{
    public enum AIState
    {
        AI_Fight,
        AI_Rest,
        AI_Default,
    }

    public AIState wuyaoState;

    public BossSystem bossSystem;

    // 最大前进距离
    public float maxMoveDistance;
    // 最小/最大休息时间
    public int minRestTime;
    public int maxRestTime;

    // 攻击间隔
    public int attackInterval;
    // 魔法间隔
    public int magicInterval;
    // 近战攻击距离
    public float attackDistanceA;
    // 远程攻击距离
    public float attackDistanceB;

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
    private WuyaoSystem wuyaoSystem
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

        // bossSystem must be a WuyaoSystem, or the cast gives null and the next line throws. The
        // transforms and the target are read once here, so they must already be set on
        // WuyaoSystem.
        wuyaoSystem = bossSystem as WuyaoSystem;
        myTransform = wuyaoSystem.myTransform;
        targetTransform = wuyaoSystem.targetTrans;
        targetSystem = wuyaoSystem.targetSystem;

        wuyaoState = AIState.AI_Default;
        currentMoveDistance = 0;
        currentRestTime = 0;
        currentFightTime = 0;
        // The skill starts a full interval away, while the attack counter starts at zero.
        currentMagicTime = magicInterval;
        isBegin = false;
    }

    void FixedUpdate()
    {
        if (!wuyaoSystem.canControl)
        {
            return;
        }

        // The first controllable step leaves AI_Default and starts a fight phase.
        if (!isBegin)
        {
            BeginFight();
            isBegin = true;
        }

        if (targetSystem.ctrlCharacterState == ControlCharacterState.Fight_Dead)
        {
            return;
        }

        HandleWuyaoState();
    }

    // 开始作战
    private void BeginFight()
    {
        currentMoveDistance = 0;
        currentFightTime = 0;
        wuyaoState = AIState.AI_Fight;
    }

    // 开始休息
    private void BeginRest()
    {
        // The integer Random.Range excludes maxRestTime, so limits of 3 and 6 give a rest of 3 to
        // 5 seconds.
        currentRestTime = Random.Range(minRestTime, maxRestTime);
        wuyaoState = AIState.AI_Rest;
        wuyaoSystem.Idle();
    }

    // 妖王AI的作战状态 处理
    #region
    private void HandleWuyaoState()
    {
        switch (wuyaoState)
        {
            case AIState.AI_Rest:
                {
                    if (currentRestTime > 0)
                    {
                        // Inside FixedUpdate, Time.deltaTime is the fixed step, so this counts
                        // down in seconds.
                        currentRestTime -= Time.deltaTime;
                    }
                    else
                    {
                        BeginFight();
                    }
                }
                break;
            case AIState.AI_Fight:
                {
                    if (currentMoveDistance < maxMoveDistance)
                    {
                        currentMoveDistance += wuyaoSystem.GetFrameDistance();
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

    private void HandleFight()
    {
        // Only horizontal distance is measured.
        currentDistance = Mathf.Abs(myTransform.position.x - targetTransform.position.x);
        if (myTransform.position.x > targetTransform.position.x)
        {
            currentDirection = Vector3.left;
        }
        else
        {
            currentDirection = Vector3.right;
        }
        // 移动
        if (currentDistance > attackDistanceA)
        {
            wuyaoSystem.Run(currentDirection);
        }
        else
        {
            wuyaoSystem.Idle();
            wuyaoSystem.SetDirection(currentDirection);
        }
         
        // 释放技能
        if (wuyaoSystem.GetAnimState() == WuyaoSystem.ControlAnimState.Boss_Idle)
        {
            if (currentMagicTime <= 0)
            {
                wuyaoSystem.AttackB();
                currentMagicTime = magicInterval;
            }
            else
            {
                currentMagicTime--;
            }
            // 攻击
            if (currentFightTime <= 0)
            {
                wuyaoSystem.AttackA();
                currentFightTime = attackInterval;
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
        Gizmos.DrawWireSphere(transform.position, attackDistanceA);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, attackDistanceB);
    }

}
