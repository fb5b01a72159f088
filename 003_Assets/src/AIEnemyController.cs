/*
 * Gives a regular enemy a patrol-or-fight AI confined to a span with PatrolPoint1 as its left edge
 * and PatrolPoint2 as its right. FixedUpdate decides the state from where the player is, and
 * Update acts on that state each frame. Patrol walks back and forth with timed pauses, and Fight
 * turns toward the player to either attack or chase without leaving the span. The EnemySystem
 * reports attack completion and interruption through callbacks that clear isAttacking, and
 * completion also starts the attack cooldown. Both loops stop while GameInfo has enemy AI switched
 * off.
 */
using UnityEngine;
public class AIEnemyController : MarsBehaviour
{
	// AI状态
	public enum AIState
	{
		AI_Patrol,		// 巡逻
		AI_Fight,		// 战斗
    }

    /// <summary>
    /// Height above the patrol points, and above the enemy itself, within which the player is
    /// noticed.
    /// </summary>
    public float m_NotifyHeight;

    // 巡逻点1
    private Transform m_patrolPoint01
    {
        get;
        set;
    }
    // 巡逻点2
    private Transform m_patrolPoint02
    {
        get;
        set;
    }

    public Transform PatrolPoint1
    {
        get { return m_patrolPoint01; }
        set { m_patrolPoint01 = value; }
    }
    public Transform PatrolPoint2
    {
        get { return m_patrolPoint02; }
        set { m_patrolPoint02 = value; }
    }

    // 调节巡逻间隔
    public int m_interval;
    //攻击后AI等待时间
    public float attackIntervale;

    private EnemySystem m_enemy;
    private CharacterSystem m_targetSystem;		//获取角色状态
    private Transform myTransform;
    private Transform m_target
    {
        get;
        set;
    }
    private Vector3 m_direction;
	private AIState m_AIstate;
    private float aiTime;	//AI间隔时间

    /// <summary>
    /// Patrol pause and walk durations count Update calls, not seconds.
    /// </summary>
    private int m_AIIdleTime;
    public int m_AiPatrolTime;
    private bool m_isPatrol;
    /// <summary>
    /// Set when this controller starts an attack and cleared by the attack callbacks. It is
    /// separate from m_enemy.isAttacking, which UpdateState reads.
    /// </summary>
    private bool isAttacking;
    private float m_distance;			// 角色和敌人相对的x轴距离
    private float m_heightDistance;		// 角色和敌人相对的y轴距离

    void OnEnable()
    {
        m_enemy = this.GetInterfaceComponent<EnemySystem>();
        myTransform = this.transform;
        m_direction = Vector3.left;
        // The role may not exist yet. Update retries the lookup each frame until both references
        // are set.
        if (MarsSingelton<GameInfo>.Instance.role != null)
        {
            m_targetSystem = MarsSingelton<GameInfo>.Instance.role.m_System;
            m_target = MarsSingelton<GameInfo>.Instance.role.m_Character;

        }


        m_isPatrol = true;
        isAttacking = false;

        aiTime = 0f;
        // The inspector value is overwritten here. With m_AIIdleTime at zero, a freshly enabled
        // enemy walks for 9 frames; on the 10th frame the counter reaches 0 and a pause begins.
        m_AiPatrolTime = 10;
        // Each handler is attached only while the event has no handler, so repeated enabling does
        // not add it a second time.
        if (m_enemy.OnDoAttack == null)
        {
            m_enemy.OnDoAttack += FreshAttack;
        }
        if (m_enemy.OnAttackBreak == null)
        {
            m_enemy.OnAttackBreak += ContinueAttack;
        }
    }


    void Update()
    {
        if (!MarsSingelton<GameInfo>.Instance.IsPlayEnemyAI)
        {
            // While AI is off, the enemy is held idle every frame.
            m_enemy.Idle();
            return;
        }

        if (m_targetSystem == null || m_target == null)
        {
            if (MarsSingelton<GameInfo>.Instance.role != null)
            {
                m_targetSystem = MarsSingelton<GameInfo>.Instance.role.m_System;
                m_target = MarsSingelton<GameInfo>.Instance.role.m_Character;
            }
            return;
        }

        HandleAIState();
    }

    void FixedUpdate()
    {
        if (!MarsSingelton<GameInfo>.Instance.IsPlayEnemyAI)
        {
            return;
        }

        UpdateState();
    }

    // 处理AI状态
    private void HandleAIState()
    {
        switch (m_AIstate)
        {
            case AIState.AI_Patrol:
                Patrol();
                break;
            case AIState.AI_Fight:
                Fight();
                break;
        }
    }

    /// <summary>
    /// AI挂机巡逻
    /// </summary>
    private void Patrol()
    {
        if (myTransform == null)
        { myTransform = this.transform; }

        // Direction only flips after the enemy passes a bound; between the points it keeps its
        // current heading.
        if (myTransform.position.x > PatrolPoint2.position.x)
        {
            m_direction = Vector3.left;
        }
        else if (myTransform.position.x < PatrolPoint1.position.x)
        {
            m_direction = Vector3.right;
        }

        if (m_AIIdleTime > 0)
        {
            m_enemy.Idle();
            m_AIIdleTime--;
            // During a pause the walk duration is re-rolled every frame, so the value rolled on
            // the last pause frame, 1000 to 1499, is what the next walk uses.
            m_AiPatrolTime = Random.Range(1000, 1500);
            m_isPatrol = false;
        }
        else
        {
            m_AiPatrolTime--;
            if (m_AiPatrolTime <= 0)
            {
                // When a walk runs out, a pause of 200 to 249 frames starts, because the integer
                // Random.Range excludes its maximum.
                m_AIIdleTime = Random.Range(200, 250);
                m_isPatrol = false;
            }
            else
            {
                m_isPatrol = true;
            }
        }
        // A pending attack blocks patrol movement.
        if (m_isPatrol && !isAttacking)
        {
            m_enemy.SetDirection(m_direction);
            m_enemy.Move();
        }
    }

    private void Fight()
    {
        if (m_target)
        {
            if (myTransform.position.x > m_target.position.x)
            {
                m_direction = Vector3.left;

            }
            else
            {
                m_direction = Vector3.right;

            }
            // 更改敌人方向	
            m_distance = Vector3.Distance(myTransform.position, m_target.position);
            m_heightDistance = (m_target.position.y - myTransform.position.y);
            // The player must also be between 1 unit below and 2 units above the enemy.
            if (m_distance <= m_enemy.c_attack.m_attackDistance && m_heightDistance <= 2.0f && m_heightDistance >= -1.0f)
            {
                if (!isAttacking)
                {
                    // aiTime is the cooldown set by FreshAttack. While it runs, the enemy idles
                    // and counts it down in seconds.
                    if (aiTime <= 0)
                    {
                        m_enemy.SetDirection(m_direction);
                        m_enemy.Attack();
                        isAttacking = true;
                    }
                    else
                    {
                        m_enemy.Idle();
                        aiTime -= Time.deltaTime;
                    }
                }
            }
            else
            {
                // Chasing is allowed only while the move keeps the enemy inside the span: past
                // PatrolPoint2 it may only head left, and past PatrolPoint1 only right. Otherwise
                // it idles at the edge.
                if ((myTransform.position.x < PatrolPoint2.position.x || m_direction == Vector3.left)
                    && (myTransform.position.x > PatrolPoint1.position.x || m_direction == Vector3.right))
                {
                    m_enemy.Move();
                    m_enemy.SetDirection(m_direction);
                }
                else
                {
                    m_enemy.Idle();
                }
            }
        }
    }

    /// <summary>
    /// 继续攻击
    /// </summary>
    void ContinueAttack()
    {
        // Clears the flag without starting a cooldown, so an interrupted attack can be retried at
        // once.
        if (isAttacking)
        {
            isAttacking = false;
        }
    }

    /// <summary>
    /// 攻击完毕
    /// </summary>
    void FreshAttack()
    {
        aiTime = attackIntervale;
        isAttacking = false;
    }

    /// <summary>
    /// 更新AI状态
    /// </summary>
    private void UpdateState()
    {
        if (m_target)
        {
            // The attack distance widens the watched x range on both sides. With PatrolPoint1 at x
            // 0, PatrolPoint2 at x 20 and a reach of 3, a player anywhere between x -3 and 23
            // qualifies.
            float width = m_enemy.c_attack.m_attackDistance;

            if (m_target.position.x <= (PatrolPoint2.position.x + width)) // 右
            {
                if (m_target.position.x >= (PatrolPoint1.position.x - width)) // 左
                {
                    // The vertical check uses only PatrolPoint1's height, from 0.5 below it to
                    // m_NotifyHeight above. A dead player never qualifies.
                    if (m_target.position.y >= (PatrolPoint1.position.y - 0.5f) && m_target.position.y <= (PatrolPoint1.position.y + m_NotifyHeight) && m_targetSystem.GetCharacterState() != ControlCharacterState.Fight_Dead)
                    {
                        // Fight starts only when the player is also within 10 units in x and
                        // inside the same vertical window measured from the enemy itself.
                        if (m_target.position.x <= (myTransform.position.x + 10) && m_target.position.x >= (myTransform.position.x - 10)
                            && m_target.position.y <= (myTransform.position.y + m_NotifyHeight) && m_target.position.y >= (myTransform.position.y - 0.5f))
                        {
                            m_AIstate = AIState.AI_Fight;
                        }
                        else if (!m_enemy.isAttacking)
                        {
                            // Dropping back to patrol waits until the enemy's current attack ends.
                            // It also resets aiTime, so the next engagement attacks without a
                            // cooldown.
                            if (m_AIstate != AIState.AI_Patrol)
                            {
                                m_AIstate = AIState.AI_Patrol;
                                m_isPatrol = true;
                                if (aiTime != 0)
                                { aiTime = 0; }
                            }
                        }
                        // Returning here skips the fallback below, which handles a player outside
                        // the zone, or a dead one, in the same way.
                        return;
                    }
                }
            }
            if (!m_enemy.isAttacking)
            {
                if (m_AIstate != AIState.AI_Patrol)
                {
                    m_AIstate = AIState.AI_Patrol;
                    m_isPatrol = true;
                    if (aiTime != 0)
                    { aiTime = 0; }
                }
            }
        }
    }

    /// <summary>
    ///  测试
    /// </summary>
    void OnDrawGizmos()
    {
        // Drawn only in play mode, this outlines the notice zone from the two points up to
        // m_NotifyHeight.
        if (Application.isPlaying)
        {
            // 待机x轴线
            Gizmos.color = Color.green;
            Gizmos.DrawLine(PatrolPoint1.position, PatrolPoint2.position);
            Gizmos.DrawLine(PatrolPoint1.position, PatrolPoint1.position + new Vector3(0, m_NotifyHeight, 0));
            Gizmos.DrawLine(PatrolPoint2.position, PatrolPoint2.position + new Vector3(0, m_NotifyHeight, 0));
            Gizmos.DrawLine(PatrolPoint1.position + new Vector3(0, m_NotifyHeight, 0),
                PatrolPoint2.position + new Vector3(0, m_NotifyHeight, 0));
        }
    }
}
