/*
 * Drives a ride-able partner that runs in from the left, carries the player for a timed period,
 * then runs back out and waits for a cooldown. Per-frame behaviour is built by adding and removing
 * handlers on PartnerEvent, which Update invokes before moving. ResetPartner clears that delegate
 * and installs DoReset, which starts the cooldown coroutine. After the cooldown, the endless-mode
 * ride button or a collectable icon calls MoveInCamera; MoveIn then mounts the player and starts
 * BeginDuration, whose end calls MoveOutCamera, and its MoveOut handler loops back into
 * ResetPartner. Restart and Exit gate this cycle through isExit, and Stop and Resume gate it
 * through canDoSkill.
 */
using UnityEngine;
using System.Collections;

public class ScienceMonsterController : MarsBehaviour
{
    /// <summary>
    /// SetMountingState only acts on Run and Jump; Default is the initial value from Start, so the
    /// first Run request is not skipped as a repeat.
    /// </summary>
    public enum MountingState
    {
        Run = 0,
        Jump,
        Default
    }

    private Transform myTransform;

    private SpineAnimationManager m_spineAnimation;

    private Transform m_TargetPosition;

    /// <summary>
    /// Spine event name that AnimEvent answers with a camera shake and a step sound.
    /// </summary>
    private string footstep = "footstep";

    /// <summary>
    /// Velocity gathered during a frame by the handlers and ApplyGravity; Move applies it scaled by
    /// Time.deltaTime and then zeroes it, so every contributor must add to it again each frame.
    /// </summary>
    private Vector3 m_MoveMent;

    public Transform mountingGround;

    public LayerMask groundLayer;

    public Transform groundCheckPoint;

    public Transform enableIcon;

    public delegate void PartnerHandler();

    /// <summary>
    /// The current phase (reset, move in, platform motion, move out) is expressed by which handlers
    /// are subscribed here.
    /// </summary>
    public PartnerHandler PartnerEvent;

    private ScienceMonsterController.MountingState m_State;

    private Transform m_MountingGround;

    private bool beMounting;

    private float verticalSpeed;

    /// <summary>
    /// Launch speed in units per second: with 12 and G = -36, the rise lasts 12/36 ≈ 0.33 s and
    /// peaks 12²/(2·36) = 2 units above take-off.
    /// </summary>
    private float orjumpSpeed = 12f;

    private float G = -36f;

    /// <summary>
    /// Cooldown and ride time in seconds, read from DataManager in Start and adjusted for endless
    /// mode.
    /// </summary>
    private float CD;

    private float duration;

    /// <summary>
    /// Delay in seconds before MountingGroundMoveDown starts lowering the platform; MoveOut sets it
    /// to 1.
    /// </summary>
    private float groundTime;

    /// <summary>
    /// Cleared by Stop and set by Resume; DoReset waits on it, and the cooldown end, the icon
    /// pickup and EnableRide all check it.
    /// </summary>
    private bool canDoSkill;

    private bool m_isGround = true;

    private Transform monsterIcon;

    private float iconTime;

    private bool isIconGeted;

    /// <summary>
    /// Starts true, so only Restart, not Exit, can act first.
    /// </summary>
    private bool isExit;

    /// <summary>
    /// Set by MoveInCamera until MoveOutCamera or Exit, telling Exit whether an approach or ride
    /// must be undone.
    /// </summary>
    private bool isMonsterMoveIn;

    private AudioClip sfx_in;

    private AudioClip sfx_step;

    private void Start()
    {
        MarsSingelton<PetManager>.Instance.RegisterScienceMonster(this);
        myTransform = base.transform;
        m_TargetPosition = MarsSingelton<GameManager>.Instance.characterParkourPoint;
        m_spineAnimation = this.GetInterfaceComponent<SpineAnimationManager>();
        m_State = ScienceMonsterController.MountingState.Default;
        // Draws behind other sprites until MoveIn mounts the player and raises the order to 0.
        base.transform.renderer.sortingOrder = -4;
        int num = 0;
        // Endless mode with IsTryRide uses level 0 instead of the stored pet level.
        if (MarsSingelton<GameInfo>.Instance.IsEndLess && MarsSingelton<GameInfo>.Instance.IsTryRide)
        {
            num = 0;
        }
        else
        {
            num = MarsSingelton<DataManager>.Instance.GetRolePetLevel(6);
        }
        CD = MarsSingelton<DataManager>.Instance.GetPetCD(1007, num);
        duration = MarsSingelton<DataManager>.Instance.GetPetDuration(1007, num);
        // Endless mode halves the cooldown and doubles the ride, e.g. a CD of 20 and a duration of
        // 8 become 10 and 16.
        if (MarsSingelton<GameInfo>.Instance.IsEndLess)
        {
            CD /= 2f;
            duration *= 2f;
        }
        isExit = true;
        canDoSkill = true;
        beMounting = false;
        isMonsterMoveIn = false;
        sfx_in = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_IN[6]);
        sfx_step = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxPet/Pet_Step_Monster");
        // Plain assignment replaces GameCenter's previous handler, so the ride button reaches
        // whichever partner's Start ran last.
        MarsSingelton<GameCenter>.Instance.onEnableRide = new GameCenter.EnableRideHandler(EnableRide);
    }

    /// <summary>
    /// Stops every coroutine and drops all subscribed handlers, leaving only DoReset; anything that
    /// must outlive a reset has to be subscribed after this call.
    /// </summary>
    public void ResetPartner()
    {
        base.StopAllCoroutines();
        this.PartnerEvent = null;
        this.PartnerEvent += new PartnerHandler(this.DoReset);
    }

    /// <summary>
    /// Polled every frame until canDoSkill is true, so a Stop during this phase just postpones the
    /// cooldown; it then places the partner at the start point, starts the mode's cooldown and
    /// unsubscribes itself.
    /// </summary>
    private void DoReset()
    {
        if (canDoSkill)
        {
            myTransform.position = MarsSingelton<GameManager>.Instance.partnerStartPoint.position;
            m_TargetPosition = MarsSingelton<GameManager>.Instance.characterParkourPoint;
            Resume();
            if (MarsSingelton<GameInfo>.Instance.IsEndLess)
            {
                base.StartCoroutine("BeginEndlessCD");
            }
            else
            {
                base.StartCoroutine("BeginCD");
            }
            this.PartnerEvent -= new PartnerHandler(this.DoReset);
        }
    }

    /// <summary>
    /// Counts down frame by frame and reports the remaining fraction to the UI, e.g. with CD 10,
    /// after 2.5 s it reports 0.75.
    /// </summary>
    private IEnumerator BeginEndlessCD()
    {
        float _time = CD;
        while (_time > 0f)
        {
            _time -= Time.deltaTime;
            MarsSingelton<UIManager>.Instance.SetRideCD(_time / CD);
            yield return null;
        }
        if (canDoSkill)
        {
            MarsSingelton<UIManager>.Instance.EnableRideBtn(true);
        }
    }

    /// <summary>
    /// Ride-button callback for endless mode; it starts the same move-in that an icon pickup starts
    /// and then hides the button.
    /// </summary>
    public void EnableRide()
    {
        if (canDoSkill && canDoSkill)
        {
            SetMountingState(MountingState.Run);
            MoveInCamera();
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_in);
            m_spineAnimation.GetSkeleton().state.Event += AnimEvent;
            MarsSingelton<UIManager>.Instance.EnableRideBtn(false);
        }
    }

    /// <summary>
    /// Outside endless mode, waits CD seconds, then reuses or spawns the pickup icon at the
    /// partner's x and height 4.5.
    /// </summary>
    private IEnumerator BeginCD()
    {
        yield return new WaitForSeconds(CD);
        if (canDoSkill)
        {
            if (monsterIcon == null)
            {
                monsterIcon = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, enableIcon);
            }
            monsterIcon.position = new Vector3(myTransform.position.x, 4.5f, myTransform.position.z);
            base.StartCoroutine(BeginIcon());
        }
    }

    private IEnumerator BeginIcon()
    {
        // The icon drifts right at 3 units per second until x reaches 10, then sweeps left at 6
        // units per second; its z tracks the character so the 2D distance check lines up.
        while (monsterIcon.position.x < 10f)
        {
            monsterIcon.position += Vector3.right * Time.deltaTime * 3f;
            CTransform.SetZ(monsterIcon, MarsSingelton<GameInfo>.Instance.role.m_Character.position.z);
            yield return null;
        }
        iconTime = 0f;
        isIconGeted = false;
        while (monsterIcon.position.x >= -2f)
        {
            monsterIcon.position -= Vector3.right * Time.deltaTime * 6f;
            CTransform.SetZ(monsterIcon, MarsSingelton<GameInfo>.Instance.role.m_Character.position.z);
            // Pickup needs the character within 1 unit in x and y; a hit starts the move-in and
            // breaks out so the despawned icon is not touched again.
            if (canDoSkill && Vector2.Distance(MarsSingelton<GameInfo>.Instance.role.m_Character.position, monsterIcon.position) <= 1f)
            {
                isIconGeted = true;
                CTransform.Despawn(monsterIcon);
                monsterIcon = null;
                if (canDoSkill)
                {
                    SetMountingState(MountingState.Run);
                    MoveInCamera();
                    MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_in);
                    m_spineAnimation.GetSkeleton().state.Event += AnimEvent;
                }
                break;
            }
            yield return null;
        }
        // An icon that passed x = -2 uncollected is removed, and ResetPartner restarts the
        // cooldown.
        if (!isIconGeted)
        {
            CTransform.Despawn(monsterIcon);
            monsterIcon = null;
            ResetPartner();
        }
    }

    /// <summary>
    /// In endless mode the map runs at speed 4 for the ride and returns to 1 after MoveOutCamera.
    /// </summary>
    private IEnumerator BeginDuration()
    {
        if (MarsSingelton<GameInfo>.Instance.IsEndLess)
        {
            MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(4f);
        }
        yield return new WaitForSeconds(duration);
        MoveOutCamera();
        if (MarsSingelton<GameInfo>.Instance.IsEndLess)
        {
            MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(1f);
        }
    }

    /// <summary>
    /// Handlers add horizontal velocity first and Move applies it; ApplyGravity adds vertical
    /// velocity afterwards, so gravity reaches the position on the next frame.
    /// </summary>
    private void Update()
    {
        if (this.PartnerEvent != null)
        {
            this.PartnerEvent.Invoke();
        }
        Move();
        IsGroundedTest();
        ApplyGravity();
    }

    /// <summary>
    /// Run replays its animation only when the state changes, while Jump restarts its animation on
    /// every call.
    /// </summary>
    public void SetMountingState(ScienceMonsterController.MountingState _state)
    {
        switch (_state)
        {
            case ScienceMonsterController.MountingState.Run:
            {
                if (m_State != ScienceMonsterController.MountingState.Run)
                {
                    m_spineAnimation.PlayAnimation(m_spineAnimation.PartnerRun);
                    m_State = _state;
                }
                break;
            }
            case ScienceMonsterController.MountingState.Jump:
            {
                m_spineAnimation.PlayAnimation(m_spineAnimation.PartnerJump);
                m_State = _state;
                break;
            }
        }
    }

    /// <summary>
    /// Asks PetManager to send the other pets out, spawns the mounting platform at y -3, and runs
    /// MoveIn and MountingGroundMoveUp side by side each frame.
    /// </summary>
    public void MoveInCamera()
    {
        isMonsterMoveIn = true;
        SetMountingState(ScienceMonsterController.MountingState.Run);
        MarsSingelton<PetManager>.Instance.ExcuteOetOutWithoutMounting();
        m_MountingGround = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, mountingGround, new Vector3(0f, -3f, 3.2f), Quaternion.identity);
        PartnerEvent += new PartnerHandler(this.MoveIn);
        PartnerEvent += new PartnerHandler(this.MountingGroundMoveUp);
    }

    /// <summary>
    /// Rises at 3 units per second, so from -3 it reaches 0 in about one second; it then snaps to
    /// (0, 0, 3.2) and unsubscribes.
    /// </summary>
    private void MountingGroundMoveUp()
    {
        if (m_MountingGround.position.y < 0f)
        {
            m_MountingGround.position += Vector3.up * 3f * Time.deltaTime;
            return;
        }
        m_MountingGround.position = new Vector3(0f, 0f, 3.2f);
        PartnerEvent -= new PartnerHandler(this.MountingGroundMoveUp);
    }

    /// <summary>
    /// Waits out groundTime, then lowers the platform at 3 units per second back to -3 and despawns
    /// it.
    /// </summary>
    private void MountingGroundMoveDown()
    {
        if (groundTime > 0f)
        {
            groundTime -= Time.deltaTime;
            return;
        }
        if (m_MountingGround.position.y > -3f)
        {
            m_MountingGround.position -= Vector3.up * 3f * Time.deltaTime;
            return;
        }
        CTransform.Despawn(m_MountingGround);
        m_MountingGround = null;
        PartnerEvent -= new PartnerHandler(this.MountingGroundMoveDown);
    }

    /// <summary>
    /// Releases the player through GameCenter and clears beMounting so the ground checks apply
    /// again; MoveOut then walks the partner off.
    /// </summary>
    public void MoveOutCamera()
    {
        isMonsterMoveIn = false;
        MarsSingelton<GameCenter>.Instance.OffMounting();
        SetMountingState(ScienceMonsterController.MountingState.Run);
        beMounting = false;
        PartnerEvent += new PartnerHandler(this.MoveOut);
        MarsSingelton<PetManager>.Instance.ExcutePetInWitoutMount();
   }

    private void AnimEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals(footstep))
        {
            MarsSingelton<CameraController>.Instance.StepShake();
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_step);
        }
    }

    /// <summary>
    /// Walks left at 5 units per second until x reaches -2, then returns to the start point.
    /// </summary>
    public void MoveOut()
    {
        if (myTransform.position.x > -2f)
        {
            m_MoveMent -= Vector3.right * 5f;
            return;
        }
        myTransform.position = MarsSingelton<GameManager>.Instance.partnerStartPoint.position;
        // ResetPartner wipes every handler, including MoveOut itself, so MountingGroundMoveDown
        // has to be subscribed after it to survive.
        ResetPartner();
        m_spineAnimation.GetSkeleton().state.Event -= AnimEvent;
        PartnerEvent -= new PartnerHandler(this.MoveOut);
        groundTime = 1f;
        PartnerEvent += new PartnerHandler(this.MountingGroundMoveDown);
    }

    /// <summary>
    /// Walks right at 5 units per second to the parkour point's x, snaps onto it, and retries
    /// mounting each frame until the character is within 2 units and is not dead, caught or
    /// stopped.
    /// </summary>
    private void MoveIn()
    {
        if (m_TargetPosition == null)
        {
            m_TargetPosition = MarsSingelton<GameManager>.Instance.characterParkourPoint;
            return;
        }
        if (myTransform.position.x < m_TargetPosition.position.x)
        {
            m_MoveMent += Vector3.right * 5f;
            return;
        }
        myTransform.position += new Vector3(m_TargetPosition.position.x - myTransform.position.x, 0f, 0f);
        if (Vector3.Distance(MarsSingelton<GameInfo>.Instance.role.m_Character.position, myTransform.position) >= 2f)
        {
            return;
        }
        if (MarsSingelton<GameInfo>.Instance.role.m_System.ctrlCharacterState == ControlCharacterState.Dead || MarsSingelton<GameInfo>.Instance.role.m_System.IsGetByJiazi || MarsSingelton<GameInfo>.Instance.role.m_System.m_isStop)
        {
            return;
        }
        // Snaps the character onto the partner and parents the partner to it so they move
        // together; beMounting then turns off the ground-layer checks.
        MarsSingelton<GameInfo>.Instance.role.m_Character.position = myTransform.position;
        m_isGround = true;
        myTransform.parent = MarsSingelton<GameInfo>.Instance.role.m_Character;
        m_spineAnimation.PlayAnimation(m_spineAnimation.PartnerRunWithCharacter);
        MarsSingelton<GameCenter>.Instance.RideOnMounting(myTransform, m_spineAnimation, 0);
        beMounting = true;
        base.transform.renderer.sortingOrder = 0;
        base.StartCoroutine("BeginDuration");
        PartnerEvent -= new PartnerHandler(this.MoveIn);
    }

    private void Move()
    {
        myTransform.position += m_MoveMent * Time.deltaTime;
        m_MoveMent = Vector3.zero;
    }

    /// <summary>
    /// Ignored while already jumping; otherwise leaves the ground and launches at orjumpSpeed.
    /// </summary>
    public void Jump()
    {
        if (m_State != ScienceMonsterController.MountingState.Jump)
        {
            if (m_isGround)
            {
                SetGround(false);
            }
            verticalSpeed = orjumpSpeed;
            SetMountingState(ScienceMonsterController.MountingState.Jump);
        }
    }

    /// <summary>
    /// Landing is accepted only while verticalSpeed is zero or negative, so a fresh jump's upward
    /// speed is not cancelled by a ground hit in the same frame.
    /// </summary>
    public void SetGround(bool _isgrounded)
    {
        if (verticalSpeed <= 0f && _isgrounded)
        {
            m_isGround = true;
        }
        else if (!_isgrounded)
        {
            m_isGround = false;
        }
        if (m_isGround)
        {
            verticalSpeed = 0f;
            SetMountingState(ScienceMonsterController.MountingState.Run);
        }
    }

    /// <summary>
    /// y = 0.32 is a hard floor: at or below it the partner is grounded and lifted back to exactly
    /// 0.32.
    /// </summary>
    private void IsGroundedTest()
    {
        if (myTransform.position.y <= 0.32f)
        {
            SetGround(true);
            myTransform.position += new Vector3(0f, 0.32f - myTransform.position.y, 0f);
        }
        // When not mounted, a falling partner whose 0.5-radius check circle touches groundLayer
        // lands; otherwise it is marked airborne. While mounted, only the hard floor applies.
        if (verticalSpeed <= 0f && Physics2D.OverlapCircle(groundCheckPoint.position, 0.5f, (int)groundLayer) && !beMounting)
        {
            SetGround(true);
            return;
        }
        if (!beMounting)
        {
            SetGround(false);
        }
    }

    /// <summary>
    /// Adds verticalSpeed as a velocity, which Move scales by deltaTime on the following frame.
    /// </summary>
    public void ApplyGravity()
    {
        if (!m_isGround)
        {
            this.verticalSpeed += this.G * Time.deltaTime;
        }
        else
        {
            this.verticalSpeed = 0f;
        }
        this.m_MoveMent += Vector3.up * this.verticalSpeed;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(this.groundCheckPoint.position, 0.5f);
    }

    public void Stop()
    {
        canDoSkill = false;
    }

    public void Resume()
    {
        canDoSkill = true;
    }

    /// <summary>
    /// Acts once per Restart: if an approach or ride is in progress, it releases the player and
    /// swaps MoveIn for MoveOut so the partner walks off.
    /// </summary>
    internal void Exit()
    {
        if (!isExit)
        {
            isExit = true;
            beMounting = false;
            if (isMonsterMoveIn)
            {
                MarsSingelton<GameCenter>.Instance.OffMounting();
                SetMountingState(ScienceMonsterController.MountingState.Run);
                PartnerEvent -= new PartnerHandler(this.MoveIn);
                PartnerEvent += new PartnerHandler(this.MoveOut);
                isMonsterMoveIn = false;
            }
        }
    }

    /// <summary>
    /// Only leaves the exited state; it re-enables the skill and restarts the cycle through
    /// ResetPartner.
    /// </summary>
    internal void Restart()
    {
        if (isExit)
        {
            canDoSkill = true;
            beMounting = false;
            isExit = false;
            this.ResetPartner();
        }
    }

    /// <summary>
    /// Stops all coroutines and despawns the icon and platform if present; the fields keep their
    /// references.
    /// </summary>
    internal void ClearInfos()
    {
        base.StopAllCoroutines();
        if (monsterIcon != null)
        {
            CTransform.Despawn(monsterIcon);
        }
        if (m_MountingGround != null)
        {
            CTransform.Despawn(m_MountingGround);
        }
    }
}
