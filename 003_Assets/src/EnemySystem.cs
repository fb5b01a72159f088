using UnityEngine;

/// <summary>
/// The enemy's hub. AIEnemyController drives it; it plays EnemyAnimation, moves EnemyMotor, lands
/// EnemyAttack at the attack clip's damage points and runs EnemyGrounded. On death it drops its
/// coins and body and leaves GameInfo and its spawn manager.
/// </summary>
public class EnemySystem : MarsBehaviour
{
    public delegate void AttackHandler();

    /// <summary>
    /// The ground contact that EnemyGrounded reports each fixed step.
    /// </summary>
    public class GroundState
    {
        private bool isGrounded;

        public void SetIsGrounded(bool _isGrounded, Transform _ground)
        {
            isGrounded = _isGrounded;
        }

        public bool GetIsGrounded()
        {
            return isGrounded;
        }
    }

    private enum EnemyState
    {
        Default,
        Idle,
        Run,
        Attack,
        Hurt,
        Dead
    }

    /// <summary>
    /// Raised when an attack has played to its end.
    /// </summary>
    public AttackHandler OnDoAttack;

    /// <summary>
    /// Raised when a hit cuts an attack off.
    /// </summary>
    public AttackHandler OnAttackBreak;

    /// <summary>
    /// The coin dropped on death, one per holy the enemy is worth.
    /// </summary>
    public Transform tmpGold;

    /// <summary>
    /// The body left where the enemy died, cleared with GameInfo's dead objects.
    /// </summary>
    public Transform tmpDeadObj;

    [HideInInspector]
    public EnemyAttack c_attack;

    [HideInInspector]
    public GroundState c_motor = new GroundState();

    /// <summary>
    /// Facing as given to EnemyAnimation.SetDirection: true when moving right.
    /// </summary>
    [HideInInspector]
    public bool m_direction;

    [HideInInspector]
    public bool isAttacking;

    private EnemyAnimation m_animation;

    private EnemyMotor m_motor;

    private EnemyStatus m_status;

    private EnemyGrounded m_grounded;

    private SkeletonAnimation m_skeletonAnimation;

    private EnemySpawnManager m_spawnManager;

    private EnemySpawnManager.CEnemy m_enemyInfo;

    private EnemyState m_state;

    private Transform myTransform;

    private void Awake()
    {
        c_attack = this.GetInterfaceComponent<EnemyAttack>();
        m_animation = this.GetInterfaceComponent<EnemyAnimation>();
        m_motor = this.GetInterfaceComponent<EnemyMotor>();
        m_status = this.GetInterfaceComponent<EnemyStatus>();
        m_grounded = this.GetInterfaceComponent<EnemyGrounded>();
    }

    /// <summary>
    /// A pooled enemy comes back alive and waiting for the AI.
    /// </summary>
    private void OnEnable()
    {
        myTransform = transform;
        m_state = EnemyState.Default;
        isAttacking = false;
    }

    private void Start()
    {
        if (m_grounded != null)
        {
            m_grounded.myStart();
        }
    }

    private void FixedUpdate()
    {
        if (m_grounded != null)
        {
            m_grounded.myFixedUpdate();
        }
    }

    private void Update()
    {
        switch (m_state)
        {
            case EnemyState.Attack:
                // Each damage point of the clip lands one blow, or one bullet for a ranged enemy.
                if (m_animation.AttackDemage())
                {
                    if (c_attack.m_bullet != null)
                    {
                        c_attack.DepolerBullet(null);
                    }
                    else
                    {
                        c_attack.StartDemage();
                        c_attack.DoDemage();
                    }
                }
                if (m_animation.AnimEnd())
                {
                    EndAction();
                    if (OnDoAttack != null)
                    {
                        OnDoAttack();
                    }
                }
                break;
            case EnemyState.Hurt:
                if (m_animation.AnimEnd())
                {
                    EndAction();
                }
                break;
        }
    }

    /// <summary>
    /// Leaves an attack or hurt clip; the AI's next Idle or Move plays its own clip.
    /// </summary>
    private void EndAction()
    {
        isAttacking = false;
        m_state = EnemyState.Default;
    }

    private bool IsBusy()
    {
        return m_state == EnemyState.Attack || m_state == EnemyState.Hurt || m_state == EnemyState.Dead;
    }

    public SkeletonAnimation GetSkeletonAnimation()
    {
        // Looked up on first use, since EnemyAnimation may ask before this Awake runs.
        if (m_skeletonAnimation == null)
        {
            m_skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        }
        return m_skeletonAnimation;
    }

    public void SetSpawnManager(EnemySpawnManager _manager)
    {
        m_spawnManager = _manager;
    }

    /// <summary>
    /// Called once the enemy is spawned: health scales with the fight count plus the game level,
    /// as a boss's does.
    /// </summary>
    public void SetEnemyInfo(EnemySpawnManager.CEnemy _enemy)
    {
        m_enemyInfo = _enemy;
        m_status.InitHealth(MarsSingelton<DataManager>.Instance.GetEnemyHealth(GetEnemyID(),
            MarsSingelton<GameRecord>.Instance.FightCount + MarsSingelton<GameManager>.Instance.globalData.GameLevel));
    }

    /// <summary>
    /// EnemyStatus.enemyIndex counts from 0 for id 101, as GameRecord counts kills.
    /// </summary>
    private int GetEnemyID()
    {
        return 101 + m_status.enemyIndex;
    }

    public void SetDirection(Vector3 _direction)
    {
        m_direction = _direction.x > 0;
        m_animation.SetDirection(m_direction);
    }

    public void Idle()
    {
        if (m_state != EnemyState.Idle && !IsBusy())
        {
            m_state = EnemyState.Idle;
            m_animation.Idle();
        }
    }

    public void Move()
    {
        if (IsBusy())
        {
            return;
        }
        if (m_state != EnemyState.Run)
        {
            m_state = EnemyState.Run;
            m_animation.Run();
        }
        m_motor.InputMove(m_direction ? Vector3.right : Vector3.left);
    }

    public void Attack()
    {
        if (m_state == EnemyState.Dead)
        {
            return;
        }
        isAttacking = true;
        m_state = EnemyState.Attack;
        m_animation.Attack();
    }

    public void Hurt()
    {
        if (m_state == EnemyState.Dead)
        {
            return;
        }
        if (isAttacking)
        {
            isAttacking = false;
            if (OnAttackBreak != null)
            {
                OnAttackBreak();
            }
        }
        m_state = EnemyState.Hurt;
        m_animation.Hurt();
    }

    public void Dead()
    {
        if (m_state == EnemyState.Dead)
        {
            return;
        }
        m_state = EnemyState.Dead;
        isAttacking = false;

        MarsSingelton<GameRecord>.Instance.KillOneEnemy(GetEnemyID());

        if (tmpGold != null)
        {
            // The coins fly out one unit above the enemy and stay with its parent after it is gone.
            var go = new GameObject();
            go.transform.position = myTransform.position;
            go.AddComponent<EnemyGoldSpawnPoint>().SpawnGolds(tmpGold,
                MarsSingelton<DataManager>.Instance.GetEnemyHolyCount(GetEnemyID()), myTransform.position + Vector3.up, myTransform.parent);
        }

        if (tmpDeadObj != null)
        {
            Transform body = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, tmpDeadObj,
                myTransform.position, Quaternion.identity, myTransform.parent);
            MarsSingelton<GameInfo>.Instance.AddDeadObj(body);
        }

        if (m_spawnManager != null)
        {
            m_spawnManager.RemoveEnemy(m_enemyInfo);
        }
        MarsSingelton<GameCenter>.Instance.EnemyDead(myTransform);

        // Pooled enemies go back to the pool; otherwise the object is destroyed.
        if (!CTransform.Despawn(myTransform))
        {
            Destroy(gameObject);
        }
    }
}
