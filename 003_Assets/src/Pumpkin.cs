/*
 * Animates an ambient character that cycles through idle, move and talk states, each lasting a
 * frame count picked when the state is entered. The Set methods switch the Spine animation and
 * start the timer. The Handle methods, called from Update, count the timer down and choose the
 * next state. Movement bounces between the first two waypoints, and talking plays one of the talk
 * sounds loaded in Start.
 */
using UnityEngine;
using Spine;
// 水果精灵
public class Pumpkin : MarsBehaviour
{
    [System.Serializable]
    public class CAnimation
    {
        public string animationName;
    }

    public enum PumpkinState
    {
        Idle,
        Move,
        Talk,
    }

    // 移动点
    public Transform[] m_waypoints;
    // 动画对象
    public Transform m_animTransform;
    // 速度
    public float m_speed;

    public CAnimation A_Move;
    public CAnimation A_Idle;
    public CAnimation A_Talk;


    private Transform myTransform
    {
        set;
        get;
    }
    private Vector3 m_direction;
    private SkeletonAnimation m_skeletonAnimation;
    private PumpkinState m_state;
    private int m_IdleTime
    {
        set;
        get;
    }
    private int m_MoveTime
    {
        set;
        get;
    }
    private int m_TalkTime
    {
        set;
        get;
    }

    private bool isInitTalkSound;
    private AudioClip[] sounds_talk;

    void OnEnable()
    {
        myTransform = transform;
        m_skeletonAnimation = m_animTransform.GetComponent<SkeletonAnimation>();
        m_MoveTime = 0;
        m_TalkTime = 0;
        m_IdleTime = 0;

        m_direction = Vector3.left;
    }

    void Start()
    {
        // One clip is loaded for each path in MusicPath.SFX_COMMON_NANGUAS, kept in the same
        // order.
        if (!isInitTalkSound)
        {
            sounds_talk = new AudioClip[MusicPath.SFX_COMMON_NANGUAS.Length];
            for (int i = 0; i < sounds_talk.Length; i++)
            {
                sounds_talk[i] = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_COMMON_NANGUAS[i]);
            }
        }

        SetPumpkinState(PumpkinState.Idle);
    }

    void Update()
    {
        HandlePumpkinState();
    }

    private void HandlePumpkinState()
    {
        switch (m_state)
        {
            case PumpkinState.Idle:
                HandleIdle();
                break;
            case PumpkinState.Move:
                HandleMove();
                break;
            case PumpkinState.Talk:
                HandleTalk();
                break;
            default:
                break;
        }
    }


    private void SetPumpkinState(PumpkinState _state)
    {
        switch (_state)
        {
            case PumpkinState.Idle:
                SetIdle();
                break;
            case PumpkinState.Move:
                SetMove();
                break;
            case PumpkinState.Talk:
                SetTalk();
                break;
            default:
                break;
        }
    }

    private void SetMove()
    {
        m_skeletonAnimation.state.SetAnimation(0, A_Move.animationName, true);
        // Timers count Update calls, so durations depend on frame rate; here the walk lasts 480 to
        // 719 frames.
        m_MoveTime = UnityEngine.Random.Range(480, 720);
        m_state = PumpkinState.Move;
    }

    private void HandleMove()
    {
        // Past a bound, the character snaps to the waypoint's full position, including y and z,
        // and turns around. FlipX is true while heading right.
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

        m_MoveTime--;
        // The check is < 0, so a timer of n keeps the state for n + 1 frames.
        if (m_MoveTime < 0)
        {
            SetPumpkinState(PumpkinState.Idle);
        }
    }

    private void Move()
    {
        // Speed is in units per second.
        myTransform.position += m_direction * m_speed * Time.deltaTime;
    }

    private void SetIdle()
    {
        m_skeletonAnimation.state.SetAnimation(0, A_Idle.animationName, true);
        m_IdleTime = UnityEngine.Random.Range(60, 360);
        m_state = PumpkinState.Idle;
    }

    private void HandleIdle()
    {
        m_IdleTime--;
        if (m_IdleTime < 0)
        {
            // 30 of the 100 possible values lead to Talk, so the character talks about 30% of the
            // time and moves otherwise.
            if (UnityEngine.Random.Range(0, 100) < 30)
            {
                SetPumpkinState(PumpkinState.Talk);
            }
            else
                SetPumpkinState(PumpkinState.Move);
        }
    }

    private void SetTalk()
    {
        // The sound plays once on entering Talk, while the looping animation runs for the full 480
        // frames.
        MarsSingelton<AudioManager>.Instance.PlayRandomObjSfx(sounds_talk);
        m_skeletonAnimation.state.SetAnimation(0, A_Talk.animationName, true);
        m_TalkTime = 480;
        m_state = PumpkinState.Talk;
    }

    private void HandleTalk()
    {
        m_TalkTime--;
        if (m_TalkTime < 0)
        {
            SetPumpkinState(PumpkinState.Idle);
        }
    }
}
