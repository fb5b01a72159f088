/*
 * Drives an enemy's Spine skeleton on track 0. Each basic action sets the state's TimeScale from
 * its settings entry and then plays that clip; idle and run loop. Progress comes from the current
 * track entry's Time and EndTime. AnimEnd and AttackEnd compare these two values, and AttackDemage
 * divides them into a 0–1 fraction that it checks against m_demageTimes. Attack resets the counter
 * that AttackDemage advances. The skeleton comes from an EnemySystem on the same object when one
 * exists, otherwise from enemyTrans.
 */
using UnityEngine;

public class EnemyAnimation : MarsBehaviour
{

    public delegate void AnimationHandle();

    public AnimationHandle animationHandle;      //方法句柄


    public bool isDoDemageMultiTimes;

    [System.Serializable]
    public class AnimationType01
    {
        public string animationName;
        public float animationSpeed;
    }
    [System.Serializable]
    public class AnimationAttackType
    {
        public string animName;
        public float animSpeed;
        public float demageTime;//demage executing time
    }
    public Transform enemyTrans;
    [Header("Animations")]
    public AnimationType01 anim;

    public AnimationType01 animIdle01;
    public AnimationType01 animIdle02;
    public AnimationType01 animAttack;
    public AnimationType01 animRun;
    public AnimationType01 animHurt;
    /// <summary>
    /// Ascending fractions of the attack clip's length at which AttackDemage reports a hit. For
    /// example, {0.3, 0.7} gives two hits per attack.
    /// </summary>
    [Range(0, 1)]
    public float[] m_demageTimes;

    private EnemySystem m_enemy;
    protected SkeletonAnimation m_skeletonAnimation;

    void OnEnable()
    {
        // If there is no EnemySystem and enemyTrans is null, m_skeletonAnimation stays unassigned,
        // so one of the two must be set before any action is called.
        if (this.GetInterfaceComponent<EnemySystem>())
        {
            m_enemy = this.GetInterfaceComponent<EnemySystem>();
            m_skeletonAnimation = m_enemy.GetSkeletonAnimation();
        }
        else
        {
            if (enemyTrans != null)
            {
                m_skeletonAnimation = enemyTrans.GetComponent<SkeletonAnimation>();
            }
        }
    }

    #region 基本动作列表
    public void Idle()
    {
        // TimeScale belongs to the whole AnimationState, not to this clip. It keeps applying to
        // entries queued later, such as the idle that AttackToIdle appends after an attack.
        m_skeletonAnimation.state.TimeScale = animIdle01.animationSpeed;
        m_skeletonAnimation.state.SetAnimation(0, animIdle01.animationName, true);
    }

    public void IdleSpecial()
    {
        m_skeletonAnimation.state.TimeScale = animIdle02.animationSpeed;
        // An empty name skips playback, but the TimeScale change above has already taken effect.
        if (!string.IsNullOrEmpty(animIdle02.animationName))
        {
            m_skeletonAnimation.state.SetAnimation(0, animIdle02.animationName, false);
        }
    }

    public void Attack()
    {
        m_skeletonAnimation.state.TimeScale = animAttack.animationSpeed;
        m_skeletonAnimation.state.SetAnimation(0, animAttack.animationName, false);
        // Rewinds AttackDemage to the first entry of m_demageTimes for this new attack play.
        CurrentAttackCount = 0;
    }


    public void Run()
    {
        m_skeletonAnimation.state.TimeScale = animRun.animationSpeed;
        m_skeletonAnimation.state.SetAnimation(0, animRun.animationName, true);
    }

    public void Hurt()
    {
        m_skeletonAnimation.state.TimeScale = animHurt.animationSpeed;
        m_skeletonAnimation.state.SetAnimation(0, animHurt.animationName, false);
    }
    #endregion


    /// <summary>
    /// Runs whichever handler is passed, e.g. PlayAnimation(Idle). A null delegate throws
    /// NullReferenceException.
    /// </summary>
    public void PlayAnimation(AnimationHandle PlayAnim)
    {
        PlayAnim();
    }

    public void SetDirection(bool _direction)
    {
        m_skeletonAnimation.skeleton.FlipX = _direction;
    }

    /// <summary>
    /// With no current entry, both times are 0, and 0 &gt;= 0 counts as ended.
    /// </summary>
    public bool AnimEnd()
    {
        if (GetTime() >= GetEndTime())
        {
            return true;
        }
        return false;
    }


    public bool AttackEnd()
    {
        // True once Time has reached or passed EndTime.
        if (GetTime() >= GetEndTime())
        {
            return true;
        }
        return false;
    }

    #region 攻击反复调用 防止多次伤害
    //当前伤害时间
    private int currentAttackCount;

    public int CurrentAttackCount
    {
        get { return currentAttackCount; }
        set { currentAttackCount = value; }
    }
    /// <summary>
    /// Consumes at most one entry per call. Example with {0.3, 0.7} and a 2 s clip: at Time 0.6 the
    /// ratio 0.3 passes entry 0 and the count becomes 1. The next true needs a ratio of 0.7, which
    /// arrives at 1.4 s. After that the count equals the array length and every call returns false
    /// until Attack resets it. With no current entry the ratio is 0/0, which is NaN and fails every
    /// comparison.
    /// </summary>
    public bool AttackDemage()
    {
            if (CurrentAttackCount < m_demageTimes.Length)
            {
                if (GetTime() / GetEndTime() >= m_demageTimes[CurrentAttackCount])
                {
                    CurrentAttackCount++;
                    return true;
                }
                return false;
            }
            return false;
    }
    #endregion

    public void AttackToIdle()
    {
        // With delay 0, Spine starts the looping idle when the current track-0 entry reaches its
        // end.
        m_skeletonAnimation.state.AddAnimation(0, animIdle01.animationName, true, 0);
    }

    protected float GetTime()
    {
        // Both getters return 0 when track 0 is empty, and AnimEnd and AttackDemage rely on that.
        if (m_skeletonAnimation.state.GetCurrent(0) != null)
        {
            return m_skeletonAnimation.state.GetCurrent(0).Time;
        }
        return 0;
    }

    protected float GetEndTime()
    {
        if (m_skeletonAnimation.state.GetCurrent(0) != null)
        {
            return m_skeletonAnimation.state.GetCurrent(0).EndTime;
        }

        return 0;
    }

    public void SetToSetupPose()
    {
        m_skeletonAnimation.skeleton.SetToSetupPose();
    }

    public Spine.TrackEntry GetCurrent()
    {
        return m_skeletonAnimation.state.GetCurrent(0);
    }

    public SkeletonAnimation GetSkeletonAnim()
    {
        return m_skeletonAnimation;
    }
}
