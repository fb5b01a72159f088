/*
 * Animates a townsperson NPC that registers itself with GameInfo and loops through idle, special
 * idle, talk and walk states. The timed states pick a frame count on entry and count it down in
 * Update. The special idle instead plays its Spine animation once and returns to idle from that
 * animation's Complete event. Walking bounces between the first two waypoints.
 */
using UnityEngine;

public class WomenNPC : MarsBehaviour
{
    [System.Serializable]
    public class CAnimation
    {
        public string animName;
    }

    public enum NPCState
    {
        Idle,
        IdleSpecial,
        Talk,
        Walk,
    }


    /// <summary>
    /// Must carry a SkeletonAnimation, which OnEnable fetches.
    /// </summary>
    public Transform m_animTransform;
    // 速度
    public float m_speed;

    // 移动点
    public Transform[] m_waypoints;

    public CAnimation m_animIdle01;
    public CAnimation m_animIdle02;
    public CAnimation m_animTalk;
    public CAnimation m_animWalk;

    public GameObject guideGo;

    private Transform myTransform
    {
        set;
        get;
    }
    private SkeletonAnimation m_skeletonAnimation;

    private NPCState m_state;
    private int m_IdleTime;
    private int m_TalkTime;
    private int m_WalkTime;

    private Vector3 m_direction;


    void OnEnable()
    {
        myTransform = transform;
        // Registration happens on every enable.
        MarsSingelton<GameInfo>.Instance.RegisterNPC(this);

        m_skeletonAnimation = m_animTransform.GetComponent<SkeletonAnimation>();
        m_IdleTime = 0;
        m_TalkTime = 0;
        m_WalkTime = 0;

        m_direction = Vector3.left;
    }

    void OnDisable()
    {
    }

    void Start()
    {
        // SetIdle is called directly, which also sets the first idle timer of 120 to 239 frames.
        SetIdle();
    }

    void Update()
    {
        HandleNPCState();
    }

    private void HandleNPCState()
    {
        switch (m_state)
        {
            case NPCState.Idle:
                HandleIdle();
                break;
            case NPCState.IdleSpecial:
                HandleIdleSpecial();
                break;
            case NPCState.Talk:
                HandleTalk();
                break;
            case NPCState.Walk:
                HandleWalk();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Empty, because this state ends from the Spine Complete event rather than from a timer.
    /// </summary>
    private void HandleIdleSpecial()
    {

    }

    private void HandleIdle()
    {
        m_IdleTime--;
        if (m_IdleTime < 0)
        {
            // The integer Random.Range excludes 3, so each of the three cases has an equal chance
            // and the default branch is never reached.
            switch (Random.Range(0, 3))
            {
                case 0:
                    SetNPCState(NPCState.IdleSpecial);
                    break;
                case 1:
                    SetNPCState(NPCState.Talk);
                    break;
                case 2:
                    SetNPCState(NPCState.Walk);
                    break;
                default:
                    break;
            }
        }
    }

    private void HandleTalk()
    {
        m_TalkTime--;
        if (m_TalkTime < 0)
        {
            SetNPCState(NPCState.Idle);
        }
    }

    private void HandleWalk()
    {
        // Past a bound, the NPC snaps to that waypoint's whole position and turns around. Waypoint
        // 0 is the left bound and waypoint 1 the right.
        if (myTransform.position.x < m_waypoints[0].position.x)
        {
            myTransform.position = m_waypoints[0].position;
            m_skeletonAnimation.skeleton.FlipX = true;
            m_direction = Vector3.right;
        }
        if (myTransform.position.x > m_waypoints[1].position.x)
        {
            myTransform.position = m_waypoints[1].position;
            m_skeletonAnimation.skeleton.FlipX = false;
            m_direction = Vector3.left;
        }
        Move();

        m_WalkTime--;
        // The check is < 0, so a walk timer of n lasts n + 1 frames.
        if (m_WalkTime < 0)
        {
            SetNPCState(NPCState.Idle);
        }
    }

    private void Move()
    {
        myTransform.position += m_direction * m_speed * Time.deltaTime;
    }

    private void SetNPCState(NPCState _state)
    {
        switch (_state)
        {
            case NPCState.Idle:
                SetIdle();
                break;
            case NPCState.IdleSpecial:
                SetIdleSpecial();
                break;
            case NPCState.Talk:
                SetTalk();
                break;
            case NPCState.Walk:
                SetWalk();
                break;
            default:
                break;
        }
    }


    private void SetIdle()
    {
        m_state = NPCState.Idle;
        m_skeletonAnimation.state.SetAnimation(0, m_animIdle01.animName, true);

        // The idle lasts 120 to 239 frames, counted per Update call.
        m_IdleTime = Random.Range(120, 240);
    }

    private void SetIdleSpecial()
    {
        m_state = NPCState.IdleSpecial;

        // Played without looping, so its Complete event fires once, at the end.
        m_skeletonAnimation.state.SetAnimation(0, m_animIdle02.animName, false);
        // The handler is attached to this track entry. AddIdle ignores its arguments and simply
        // returns to idle.
        m_skeletonAnimation.state.GetCurrent(0).Complete += AddIdle;
    }

    private void AddIdle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        SetIdle();
    }

    private void SetTalk()
    {
        m_state = NPCState.Talk;

        m_skeletonAnimation.state.SetAnimation(0, m_animTalk.animName, true);

        // Talk lasts 240 to 359 frames and only loops the animation, with no sound.
        m_TalkTime = Random.Range(240, 360);
    }

    private void SetWalk()
    {
        m_state = NPCState.Walk;

        m_skeletonAnimation.state.SetAnimation(0, m_animWalk.animName, true);

        // Walk lasts 480 to 959 frames.
        m_WalkTime = Random.Range(480, 960);
    }

}
