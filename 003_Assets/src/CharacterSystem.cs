/*
 * Drives the player character through two play modes: a parkour run with traps and captures, and a
 * side-scrolling fight mode with running, jumping and shooting. SetCharacterState is the central
 * state machine. Each request is checked against the current ctrlCharacterState, and only when it
 * passes does the method play a Spine animation through animationManager, notify the motor, sounds
 * and global singletons, and store the new state. Each frame, myUpdate runs the CharacterEvent
 * multicast, which holds the entry move and the fall check. UpdateParkour or UpdateFight then run
 * the per-state actions and the motor. Awake must run first to collect the components, and myStart
 * then starts them. SetPoints must be called before StartCharacter or SetSkeletonData, because
 * both read the stored points. Other members handle the mirror effect, riding a partner, being
 * carried by a trap, and coin counting.
 */
using UnityEngine;
using System.Collections;

public class CharacterSystem : ObjectSystem
{
    /// <summary>
    /// 跑酷状态触地回调
    /// </summary>
    public OnGroundedDelegate OnParkourGrounded;
    /// <summary>
    /// This object supplies the renderer used for sorting and, in Awake, the SpineAnimationManager.
    /// RideOnMounting replaces it with the partner, and OffMounting puts back the role model taken
    /// from GameInfo.
    /// </summary>
    public GameObject player;
    /// <summary>
    /// This is the gun instance, kept as a child of gunPosition. It is destroyed and set to null
    /// when switching to the parkour skeleton, and SetUpGun does nothing while it is null.
    /// </summary>
    public Transform gunTrans;
    public Transform gunPosition;
    [HideInInspector]
    public Transform myTransform;
    /// <summary>
    /// Passed as the playback speed argument for both the ground and the air shoot animations.
    /// </summary>
    public float animShootSpeed = 1.5f;

    public SkeletonDataAsset skeleton_parkour;
    public SkeletonDataAsset skeleton_fight;


    public MountingInfo[] skeletonMountings;
    /// <summary>
    /// Gun prefabs, indexed by status.GetGunIndex() in SetSkeletonData and SetUpGun.
    /// </summary>
    public Transform[] skeleton_guns;

    /// <summary>
    /// Current state, read by every guard in SetCharacterState. Some methods assign Default to it
    /// directly before making a request so that the request's guard passes; TrapJump and Reborn
    /// both do this.
    /// </summary>
    public ControlCharacterState ctrlCharacterState;

    //角色移动状态
    [HideInInspector]
    public int m_MoveDir;

    /// <summary>
    /// Applied to the player renderer's sortingOrder in Awake. SetSkeletonData later overwrites the
    /// order with -4 or 0.
    /// </summary>
    public int OrderInLayer;

    [HideInInspector]
    public bool loadSucceed;

    /// <summary>
    /// Colour that MakePlayerInside applies to the skeleton and the gun.
    /// </summary>
    public Color m_ColorInside;

    /// <summary>
    /// Colour that MakePlayerOutside applies.
    /// </summary>
    public Color m_ColorOutside;

    [HideInInspector]
    public bool m_playerDirection;

    [HideInInspector]
    public bool m_isOutside;

    public bool m_isMounting;    //是否正在骑乘

    /// <summary>
    /// While true, myUpdate skips CharacterEvent and the parkour and fight fixed updates skip the
    /// motor. UpdateFight does not check this flag.
    /// </summary>
    public bool m_isStop;

    [HideInInspector]
    public MountingInfo m_mount; //当前骑乘信息

    /// <summary>
    /// Multicast run every myUpdate. MoveOri and FallDownEvent add themselves here and remove
    /// themselves once their job is done.
    /// </summary>
    private CharacterHandler CharacterEvent;
    private bool m_controlled;

    #region 角色运动 private
    /// <summary>
    /// Destination that MoveOri walks toward.
    /// </summary>
    private Transform m_targetPosition;

    private Transform m_OriPosition;

    private Transform m_parkourPosition; // 跑酷角色坐标

    private Transform m_FightPosition;    // 战斗角色坐标

    /// <summary>
    /// Speed of the entry walk. MoveOri lowers it toward Contant.LayerSpeed[1] while it is above
    /// that value.
    /// </summary>
    private float m_startSpeed = 10f;

    /// <summary>
    /// Set by ColliderTrap just before it requests Dead. The Dead branch reads it to choose between
    /// destroying the trap and killing the character, and nothing here clears it.
    /// </summary>
    private Transform m_collideTrap;      // 最后撞击的陷阱
    #endregion

    /// <summary>
    /// Backing field for IsFightGrounded.
    /// </summary>
    private bool m_isGrounded;

    /// <summary>
    /// 开场起跳时的粒子特效 
    /// </summary>
    [Header("FXs")]
    public GameObject fx_ruchang;

    /// <summary>
    /// Set once by FallDown when the character is below y = -2, and not reset in this class.
    /// </summary>
    private bool m_isBroadCastDead;

    /// <summary>
    /// True while an air shot is in progress. It blocks Fight_Idle and a fresh Fight_Jump, and only
    /// Grounded or Reborn clear it.
    /// </summary>
    private bool m_isJumpShoot;

    private bool m_isMapTranslate;

    /// <summary>
    /// True from the moment SetMirror starts the effect until ResetMirror begins undoing it. It
    /// stops the effect from being started twice.
    /// </summary>
    private bool isMirrored;

    /// <summary>
    /// While true, trap collisions destroy the trap, and a Jump request is refused at y &lt;= 2.
    /// </summary>
    private bool isGetByJiazi;

    /// <summary>
    /// Set by BeGetByDijing and cleared by DropByDijing. While it is true, ColliderTrap destroys
    /// the trap.
    /// </summary>
    private bool isOnDijingPlant;

    /// <summary>
    /// Set by Fly and cleared by StopFly. It also stops SetMirror from starting.
    /// </summary>
    private bool isGetByBat;

    /// <summary>
    /// Makes the landing sound play only once for each entry into Fight_Grounded.
    /// </summary>
    private bool isPlayGroundSount;

    /// <summary>
    /// 螺蛳荆刺无法置人于死地，有了这个，玩家就可以跳出来了。
    /// </summary>
    private float m_unDeadableTime;

    /// <summary>
    /// Seconds left on the mirror effect, counted down by BeginMirror.
    /// </summary>
    private float mirrorTime;

    /// <summary>
    /// Run every UpdateFight frame. MapInitialize subscribes itself here through
    /// RunIntoTheSelfControlMap.
    /// </summary>
    private MapEntryHandler MapEntryEvent;

    /// <summary>
    /// Name of the Spine event that FootStepAnimEvemt reacts to.
    /// </summary>
    private string footStepName = "footstep";

    /// <summary>
    /// Distance still to walk left during MapInitialize.
    /// </summary>
    private float m_MoveDistance;

    /// <summary>
    /// Coin counter for this character. It is zeroed in myStart and wraps back to zero at 20 in
    /// GetOneFightGold.
    /// </summary>
    private int m_currentGold;

    private delegate void CharacterHandler();

    private delegate void MapEntryHandler();

    public delegate void OnGroundedDelegate();

    /// <summary>
    /// Gathers the sibling components. The animation manager is taken from player, not from this
    /// object. The motor is also given a back reference, and the flags are reset before myStart
    /// runs.
    /// </summary>
    private void Awake()
    {
        status = this.GetInterfaceComponent<CharacterStatus>();
        motor = this.GetInterfaceComponent<CharacterMotor>();
        animationManager = player.GetComponent<SpineAnimationManager>();
        characterGrounded = this.GetInterfaceComponent<CharacterGround>();
        characterCollider = this.GetInterfaceComponent<CharacterCollider>();
        characterEffect = this.GetInterfaceComponent<CharacterEffect>();
        characterAttack = this.GetInterfaceComponent<CharacterAttack>();
        characterSound = this.GetInterfaceComponent<CharacterSound>();
        m_mount = null;
        motor.character = this;
        m_isMounting = false;
        isOnDijingPlant = false;
        isGetByBat = false;
        m_isStop = false;
        m_isJumpShoot = false;
        m_isMapTranslate = false;
        ctrlCharacterState = ControlCharacterState.Default;

        SetSortLayer();
    }

    /// <summary>
    /// Must run after Awake, because it starts the components that Awake collected. It also sets
    /// myTransform, which StartCharacter and MoveOri need. StartCharacter is handed to C_Invoke
    /// with a 2-second argument.
    /// </summary>
    public override void myStart()
    {
        m_currentGold = 0;
        myTransform = transform;
        characterGrounded.myStart();
        motor.myStart();
        C_Invoke(StartCharacter, 2f);

        // The subscription is made on the skeleton loaded now. SetSkeletonData subscribes again
        // after it changes the skeleton data.
        animationManager.GetSkeleton().state.Event += FootStepAnimEvemt;

        //基础状态监听
        CharacterEvent += FallDownEvent;
    }

    public void EndCharacter()
    { }

    private void SetSortLayer()
    {
        player.renderer.sortingOrder = OrderInLayer;
    }

    private void SetSortLayer(int _sortLayer)
    {
        player.renderer.sortingOrder = _sortLayer;
    }

    /// <summary>
    /// Physics2D.IgnoreLayerCollision with its default third argument turns off collisions between
    /// layers 8 and 11 for the whole scene. It is called every fixed step while the state is
    /// FlyAfterDead, and nothing in this class turns those collisions back on.
    /// </summary>
    public override void myFixedUpdate()
    {
        if (ctrlCharacterState == ControlCharacterState.FlyAfterDead)
        {
            Physics2D.IgnoreLayerCollision(8, 11);
        }
    }

    /// <summary>
    /// Starts the entry walk toward the parkour point at speed 15. The effect is parented to the
    /// character so that it follows the walk.
    /// </summary>
    public override void StartCharacter()
    {
        BeginMoveToParkourPoint(15f);
        if (fx_ruchang != null)
        {
            Transform fx = (Instantiate(fx_ruchang, myTransform.position, Quaternion.identity) as GameObject).transform;
            fx.parent = myTransform;
        }
    }

    /// <summary>
    /// Runs the CharacterEvent handlers (MoveOri and FallDownEvent) unless the character is
    /// stopped.
    /// </summary>
    public override void myUpdate()
    {
        if (m_isStop)
            return;

        if (CharacterEvent != null)
        {
            CharacterEvent();
        }
    }

    /// <summary>
    /// Runs the continuous action for the current parkour state, then the motor, then the
    /// invulnerability countdown. For example, after SetUndeadAbleTime(1) at 60 fps the timer
    /// reaches about zero after 60 frames. One more frame takes it below zero, and then the &gt;= 0
    /// test stops the countdown.
    /// </summary>
    public void UpdateParkour()
    {
        if (!m_isStop)
        {
            HandleParkourState();
            motor.myUpdate();

            if (m_unDeadableTime >= 0)
            {
                m_unDeadableTime = m_unDeadableTime - Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Parkour and fight fixed updates both advance only the motor and are skipped while stopped.
    /// </summary>
    public void FixedUpdateParkour()
    {
        if (!m_isStop)
            motor.myFixedUpdate();
    }

    public void FixedUpdateFight()
    {
        if (!m_isStop)
            motor.myFixedUpdate();
    }

    /// <summary>
    /// 战斗状态更新
    /// </summary>
    public void UpdateFight()
    {
        HandleFightState();
        motor.myUpdate();
        if (MapEntryEvent != null)
        {
            MapEntryEvent();
        }

        UpdateMove();
    }

    /// <summary>
    /// 跑酷启动
    /// </summary>
    public void Run()
    { }

    /// <summary>
    /// 跑酷跳
    /// </summary>
    public void Jump()
    {
        // HandleParkourState calls this every frame while the state is Jump, not only on the frame
        // the jump starts.
        motor.Jump();
    }

    private void DoubleJump()
    {
        motor.DoubleJump();
    }


    /// <summary>
    /// Does nothing if the effect is already on or the character is carried by the bat. isMirrored
    /// is set before the coroutines start, so a second call during the 0.5 s delay is refused.
    /// Timeline: the world flips at 0.5 s, the 5.5 s countdown started at the same moment ends near
    /// 5.5 s, and ResetMirror's flip back lands about 0.5 s after that.
    /// </summary>
    public void SetMirror()
    {
        if (!isMirrored && !IsGetByBat)
        {
            MarsSingelton<UIManager>.Instance.WhiteIn(null);
            isMirrored = true;
            StartCoroutine(DoMirror());
            mirrorTime = 5.5f;
            StartCoroutine(BeginMirror());
        }
    }

    /// <summary>
    /// Restarts BeginMirror on whatever mirrorTime is left. No new flash or flip happens, because
    /// isMirrored is already true.
    /// </summary>
    public void ChargeMirror()
    {
        if (isMirrored)
        {
            // Starts the countdown again on the remaining mirrorTime: the callers come here as the
            // hidden character is shown again, and hiding it stopped the running countdown.
            StartCoroutine(BeginMirror());
        }
    }

    public bool GetIsMirrored()
    {
        return isMirrored;
    }

    /// <summary>
    /// isMirrored is cleared at once, and the flip back follows 0.5 s later through UnDoMirror.
    /// </summary>
    public void ResetMirror()
    {
        if (isMirrored)
        {
            MarsSingelton<UIManager>.Instance.WhiteIn(null);
            isMirrored = false;
            StartCoroutine(UnDoMirror());
        }
    }

    /// <summary>
    /// Waits 0.5 s after the WhiteIn call, then calls GameManager.SwitchMirror,
    /// CameraController.Mirror, and DoMirror on every map in both map lists.
    /// </summary>
    private IEnumerator DoMirror()
    {
        yield return new WaitForSeconds(0.5f);
        MarsSingelton<GameManager>.Instance.SwitchMirror();
        MarsSingelton<CameraController>.Instance.Mirror();
        for (int i = 0; i < MarsSingelton<GameManager>.Instance.theMapManager.m_GCMaps.Count; i++)
        {
            MarsSingelton<GameManager>.Instance.theMapManager.m_GCMaps[i].DoMirror();
        }
        for (int i = 0; i < MarsSingelton<GameManager>.Instance.theMapManager.m_Maps.Count; i++)
        {
            MarsSingelton<GameManager>.Instance.theMapManager.m_Maps[i].DoMirror();
        }
    }

    /// <summary>
    /// Makes the same GameManager and camera calls as DoMirror; only the per-map call differs,
    /// UnDoMirror instead of DoMirror.
    /// </summary>
    private IEnumerator UnDoMirror()
    {
        yield return new WaitForSeconds(0.5f);
        MarsSingelton<GameManager>.Instance.SwitchMirror();
        MarsSingelton<CameraController>.Instance.Mirror();
        for (int i = 0; i < MarsSingelton<GameManager>.Instance.theMapManager.m_GCMaps.Count; i++)
        {
            MarsSingelton<GameManager>.Instance.theMapManager.m_GCMaps[i].UnDoMirror();
        }
        for (int i = 0; i < MarsSingelton<GameManager>.Instance.theMapManager.m_Maps.Count; i++)
        {
            MarsSingelton<GameManager>.Instance.theMapManager.m_Maps[i].UnDoMirror();
        }
    }

    /// <summary>
    /// Subtracts the frame time once per frame until mirrorTime is no longer positive. From 5.5 at
    /// 60 fps this takes about 330 frames, and then the effect is undone.
    /// </summary>
    private IEnumerator BeginMirror()
    {
        while (mirrorTime > 0)
        {
            mirrorTime -= Time.deltaTime;
            yield return null;
        }
        ResetMirror();
    }

    /// <summary>
    /// 跑酷角色死去
    /// </summary>
    private void Dead()
    {
        motor.Dead();
    }

    /// <summary>
    /// 跑酷玩法下的动作
    /// </summary>
    private void HandleParkourState()
    {
        switch (ctrlCharacterState)
        {
            case ControlCharacterState.Idle:
                break;
            case ControlCharacterState.Run:
                break;
            case ControlCharacterState.Jump:
                Jump();
                break;
            case ControlCharacterState.DoubleJump:
                DoubleJump();
                break;
            case ControlCharacterState.Dead:
                Dead();
                break;
            case ControlCharacterState.FallDown:
                FallDown();
                break;
            case ControlCharacterState.FlyAfterDead:
                Physics2D.IgnoreLayerCollision(8, 11);
                break;
        }
    }

    /// <summary>
    /// 角色掉下地图
    /// </summary>
    private void FallDown()
    {
        if (!m_isBroadCastDead)   // 此内容仅广播一次
        {
            if (myTransform.position.y < -2)
            {
                m_isBroadCastDead = true;
            }
        }
    }

    /// <summary>
    /// Fires when the character is at or below y = -2 in parkour mode: it requests Dead, then
    /// unsubscribes so that it fires only once. It uses &lt;= where FallDown uses &lt;, so at
    /// exactly -2 this fires and FallDown does not.
    /// </summary>
    private void FallDownEvent()
    {
        if (myTransform.position.y <= -2 && MarsSingelton<GameManager>.Instance.GetGameState() == GameState.Parkour)
        {
            SetCharacterState(ControlCharacterState.Dead);
            CharacterEvent -= FallDownEvent;
        }
    }

    /// <summary>
    /// 战斗模式下的动作
    /// </summary>
    private void HandleFightState()
    {
        switch (ctrlCharacterState)
        {
            case ControlCharacterState.Fight_Run:
                break;
            case ControlCharacterState.Fight_Jump:
                Jump();
                break;
            case ControlCharacterState.Fight_DoubleJump:
                DoubleJump();
                break;
            case ControlCharacterState.Fight_Idle:
                break;
            case ControlCharacterState.Fight_Grounded:
                // For example, with a landing animation of 1 second, the landing sound plays once
                // the animation passes 0.3 of its length, and the flag stops it from repeating
                // until Fight_Grounded is entered again.
                if (animationManager.GetAnimPercent() >= 0.3f && !isPlayGroundSount)
                {
                    characterSound.Ground();
                    isPlayGroundSount = true;
                }
                break;
            case ControlCharacterState.Fight_Shoot:
                break;
            case ControlCharacterState.Fight_Hurt:
                break;
            case ControlCharacterState.Fight_Dead:
                Dead();
                break;
        }

    }

    public ControlCharacterState GetCharacterState()
    {
        return this.ctrlCharacterState;
    }

    /// <summary>
    /// 设置角色状态，并且改变动作
    /// 
    /// 以及添加动作的监听
    /// </summary>
    public override void SetCharacterState(ControlCharacterState _state)
    {
        switch (_state)
        {
            #region 跑酷模式下的状态
            case ControlCharacterState.Idle:
                break;
            case ControlCharacterState.Run:

                // Refused when dead, already running, in a fight jump, during Partner_Attack, or
                // during FlyAfterDead. When mounted, the partner's run-with-rider animation is
                // played instead of the parkour run.
                if (ctrlCharacterState != ControlCharacterState.Dead && ctrlCharacterState != ControlCharacterState.Run && ctrlCharacterState != ControlCharacterState.Fight_Jump && ctrlCharacterState != ControlCharacterState.Fight_DoubleJump && ctrlCharacterState != ControlCharacterState.Partner_Attack && ctrlCharacterState != ControlCharacterState.FlyAfterDead)
                {
                    if (!m_isMounting)
                    {
                        animationManager.PlayAnimation(animationManager.ParkourRun);
                    }
                    else
                    {
                        animationManager.PlayAnimation(animationManager.PartnerRunWithCharacter);
                    }

                    ctrlCharacterState = ControlCharacterState.Run;
                }
                break;
            case ControlCharacterState.Jump:

                // A first press from any state the guard allows starts a jump. While already in
                // Jump and not mounted, the else branch turns the press into a double jump, and
                // from DoubleJump a further press does nothing.
                if (ctrlCharacterState != ControlCharacterState.Jump && ctrlCharacterState != ControlCharacterState.DoubleJump && ctrlCharacterState != ControlCharacterState.Dead && ctrlCharacterState != ControlCharacterState.Partner_Attack && ctrlCharacterState != ControlCharacterState.FlyAfterDead)
                {
                    // While carried by the trap, a jump is allowed only above y = 2. Above that
                    // height the jump also frees the character through the release code further
                    // down.
                    if (isGetByJiazi)
                    {
                        if (myTransform.position.y <= 2)
                        {
                            // Leaves the switch with no sound, no motor call and no state change.
                            break;
                        }
                    }
                    characterSound.Jump();
                    motor.SetJump(true);
                    if (!m_isMounting)
                    {
                        animationManager.PlayAnimation(animationManager.ParkourJump);
                        ctrlCharacterState = ControlCharacterState.Jump;
                    }
                    else
                    {
                        // Mount type 0 plays the partner jump and stores Jump. Type 1 stores Run,
                        // so the next Jump request passes the guard again and jumps anew. Other
                        // types keep the previous state.
                        switch (MarsSingelton<PetManager>.Instance.GetMountType())
                        {
                            case 0:
                                animationManager.PlayAnimation(animationManager.PartnerJumpWithCharacter);
                                ctrlCharacterState = ControlCharacterState.Jump;
                                break;
                            case 1:
                                ctrlCharacterState = ControlCharacterState.Run;
                                break;
                        }
                    }
                    // Frees a carried character: it tells the trap to drop the character, then
                    // restores parenting, the collider, ground tests and updates through
                    // ResetFromJiazi.
                    if (isGetByJiazi)
                    {
                        isGetByJiazi = false;
                        MarsSingelton<GameInfo>.Instance.Jiazi.ForceDrop();
                        ResetFromJiazi();
                    }
                }
                else if (ctrlCharacterState == ControlCharacterState.Jump && !m_isMounting)
                {
                    characterSound.DoubleJump();
                    motor.SetDouble(true);
                    animationManager.PlayAnimation(animationManager.ParkourDoubleJump);
                    ctrlCharacterState = ControlCharacterState.DoubleJump;
                }

                break;
            case ControlCharacterState.DoubleJump:

                break;
            // Only the animation changes here. BeGetByJiazi and FlowerJump set ctrlCharacterState
            // themselves right after this request.
            case ControlCharacterState.Fly:
                animationManager.PlayAnimation(animationManager.ParkourFly);
                break;
            case ControlCharacterState.Dead:

                // Unmounted: a recorded trap hit during invulnerability destroys the trap and
                // leaves the state unchanged. Any other case (a trap hit with the timer run out,
                // or no trap recorded, as in a fall) kills the character, hides the game UI,
                // pauses the map and starts the reborn flow.
                if (ctrlCharacterState != ControlCharacterState.Dead)
                {
                    if (!m_isMounting)
                    {
                        if (m_collideTrap != null)
                        {
                            if (m_unDeadableTime > 0)
                            {
                                MarsSingelton<GameInfo>.Instance.KillTrap(m_collideTrap);
                            }
                            else
                            {
                                motor.SetDead();

                                animationManager.PlayAnimation(animationManager.ParkourDead);
                                ctrlCharacterState = ControlCharacterState.Dead;
                                MarsSingelton<UIManager>.Instance.OutoAllGameUI();
                                MarsSingelton<GameCenter>.Instance.PauseMap();
                                MarsSingelton<UIManager>.Instance.BeginRebornEvent();
                                characterSound.ParkourDead();
                            }
                        }
                        else
                        {
                            motor.SetDead();

                            animationManager.PlayAnimation(animationManager.ParkourDead);
                            ctrlCharacterState = ControlCharacterState.Dead;
                            MarsSingelton<UIManager>.Instance.OutoAllGameUI();
                            MarsSingelton<GameCenter>.Instance.PauseMap();
                            MarsSingelton<UIManager>.Instance.BeginRebornEvent();
                            characterSound.ParkourDead();
                        }
                        // Leaves the method, which has the same effect here as the break at the
                        // end of the case.
                        return;
                    }
                    else
                    {
                        // Mounted: with a recorded trap, types 0 and 1 destroy the trap and the
                        // character survives. With no trap recorded, the character dies, but
                        // unlike the unmounted path the game UI is not hidden.
                        if (m_collideTrap != null)
                        {
                            switch (MarsSingelton<PetManager>.Instance.GetMountType())
                            {
                                case 0:
                                    MarsSingelton<GameInfo>.Instance.KillTrap(m_collideTrap);
                                    return;
                                case 1:
                                    MarsSingelton<GameInfo>.Instance.KillTrap(m_collideTrap);
                                    return;
                            }
                        }
                        else
                        {
                            motor.SetDead();

                            animationManager.PlayAnimation(animationManager.ParkourDead);
                            ctrlCharacterState = ControlCharacterState.Dead;

                            MarsSingelton<GameCenter>.Instance.PauseMap();
                            MarsSingelton<UIManager>.Instance.BeginRebornEvent();
                            characterSound.ParkourDead();
                        }
                    }
                }

                break;
            case ControlCharacterState.FallDown:
                break;
            case ControlCharacterState.FlyAfterDead:

                // By C# precedence this reads Dead || (FallDown && not FlyAfterDead), so the
                // change happens from Dead or FallDown.
                if (ctrlCharacterState == ControlCharacterState.Dead || (ctrlCharacterState == ControlCharacterState.FallDown) && ctrlCharacterState != ControlCharacterState.FlyAfterDead)
                {
                    ctrlCharacterState = ControlCharacterState.FlyAfterDead;
                    animationManager.PlayAnimation(animationManager.ParkourIdle);
                }
                break;
            case ControlCharacterState.Default:
                ctrlCharacterState = ControlCharacterState.Default;
                break;
            #endregion

            #region 战斗模式下的状态
            case ControlCharacterState.Fight_Hurt:

                // The guard compares with the parkour Dead value. When it passes, pending shoot
                // callbacks are dropped, both movement directions are banned and m_MoveDir is
                // zeroed, so the hurt animation cannot be shot or walked out of.
                if (ctrlCharacterState != ControlCharacterState.Dead)
                {
                    characterSound.Hurt();
                    animationManager.ClearShootEvent();
                    animationManager.RemoveShootEndEvent(JumpShootEnd);
                    animationManager.RemoveShootEndEvent(GroundShootEnd);

                    MarsSingelton<GameManager>.Instance.BanVerticalMove();
                    MarsSingelton<GameManager>.Instance.BanHorizontalMove();
                    m_MoveDir = 0;
                    animationManager.PlayAnimation(animationManager.FightHurt);
                    ctrlCharacterState = ControlCharacterState.Fight_Hurt;
                    // Subscribes to the entry on track 0 right after PlayAnimation. When the hurt
                    // animation completes, FightIdle gives back movement and sets Default.
                    animationManager.GetSkeleton().state.GetCurrent(0).Complete += FightIdle;

                }

                break;
            case ControlCharacterState.Fight_Idle:

                // Reached only when grounded and not in an air shot. Shoot, Hurt and Grounded are
                // left through their end handlers, which set Default, and only then can Fight_Idle
                // be entered. Coming out of a jump, the landing animation is played and then the
                // additive idle.
                if (ctrlCharacterState != ControlCharacterState.Fight_Dead && ctrlCharacterState != ControlCharacterState.Fight_Idle && ctrlCharacterState != ControlCharacterState.Fight_Shoot && ctrlCharacterState != ControlCharacterState.Fight_Hurt && ctrlCharacterState != ControlCharacterState.Fight_Grounded && !m_isJumpShoot && IsFightGrounded)
                {
                    animationManager.ClearShootEvent();
                    if (ctrlCharacterState == ControlCharacterState.Fight_Jump || ctrlCharacterState == ControlCharacterState.Fight_DoubleJump)
                    {
                        animationManager.PlayAnimation(animationManager.FightGrounded);
                        animationManager.PlayAnimation(animationManager.FightAddIdle);
                    }
                    else
                    {
                        animationManager.PlayAnimation(animationManager.FightIdle);
                    }
                    ctrlCharacterState = ControlCharacterState.Fight_Idle;
                }

                break;
            case ControlCharacterState.Fight_Grounded:
                // When the landing animation completes, FightIdle sets Default. The flag reset
                // lets HandleFightState play the landing sound once more.
                if (ctrlCharacterState != ControlCharacterState.Fight_Grounded && ctrlCharacterState != ControlCharacterState.Fight_Dead)
                {
                    animationManager.PlayAnimation(animationManager.FightGrounded);
                    ctrlCharacterState = ControlCharacterState.Fight_Grounded;
                    animationManager.GetSkeleton().state.GetCurrent(0).Complete += FightIdle;
                    isPlayGroundSount = false;
                }
                break;
            case ControlCharacterState.Fight_Jump:
                // Runs before the guard. A pending ShootEndCallback is fired now, so for example
                // jumping during a ground shot runs GroundShootEnd: the state becomes Default,
                // horizontal movement returns, and the guard below then lets the jump through.
                animationManager.ClearShootEvent();
                if (animationManager.ShootEndCallback != null)
                {
                    animationManager.ShootEndCallback();
                }
                // While m_isJumpShoot is set this first branch stays closed until Grounded clears
                // it. IsFightGrounded is cleared here and set again by Grounded.
                if (ctrlCharacterState != ControlCharacterState.Fight_Jump && ctrlCharacterState != ControlCharacterState.Fight_DoubleJump && ctrlCharacterState != ControlCharacterState.Fight_Hurt && ctrlCharacterState != ControlCharacterState.Fight_Dead && !m_isJumpShoot)
                {
                    IsFightGrounded = false;
                    motor.SetJump(true);
                    animationManager.PlayAnimation(animationManager.FightJump);
                    ctrlCharacterState = ControlCharacterState.Fight_Jump;
                    characterSound.Jump();
                }
                else if (ctrlCharacterState == ControlCharacterState.Fight_Jump)
                {
                    characterSound.DoubleJump();
                    motor.SetDouble(true);
                    animationManager.PlayAnimation(animationManager.FightDoubleJump);
                    ctrlCharacterState = ControlCharacterState.Fight_DoubleJump;
                }
                break;
            case ControlCharacterState.Fight_Shoot:

                // Needs canAttack and is refused while hurt or dead. From Idle or Run a ground
                // shot starts and the state becomes Fight_Shoot. From either jump state an air
                // shot starts, the jump state is kept and m_isJumpShoot is set. Any other state
                // ignores the request.
                if (characterAttack.canAttack && ctrlCharacterState != ControlCharacterState.Fight_Hurt && ctrlCharacterState != ControlCharacterState.Fight_Dead)
                {
                    switch (ctrlCharacterState)
                    {
                        case ControlCharacterState.Fight_Idle:
                            {

                                animationManager.AddShootEvent(DeployBullet);
                                MarsSingelton<GameManager>.Instance.BanHorizontalMove();

                                animationManager.PlayAnimation(animationManager.FightShoot, animShootSpeed);
                                ctrlCharacterState = ControlCharacterState.Fight_Shoot;
                                // Only one end handler stays registered: the ground handler
                                // replaces the air one here, and the two cases below do the
                                // reverse.
                                animationManager.RemoveShootEndEvent(JumpShootEnd);
                                animationManager.AddShootEndEvent(GroundShootEnd);
                            }
                            break;
                        case ControlCharacterState.Fight_Run:
                            {

                                // Zeroing the direction means that when the shot ends and the
                                // state returns to Default, UpdateMove requests Fight_Idle. The
                                // character stops unless input sets a direction again.
                                m_MoveDir = 0;

                                animationManager.AddShootEvent(DeployBullet);
                                MarsSingelton<GameManager>.Instance.BanHorizontalMove();

                                animationManager.PlayAnimation(animationManager.FightShoot, animShootSpeed);
                                ctrlCharacterState = ControlCharacterState.Fight_Shoot;
                                animationManager.RemoveShootEndEvent(JumpShootEnd);
                                animationManager.AddShootEndEvent(GroundShootEnd);
                            }
                            break;
                        case ControlCharacterState.Fight_Jump:
                            if (!m_isJumpShoot)
                            {
                                animationManager.AddShootEvent(DeployBullet);
                                MarsSingelton<GameManager>.Instance.BanHorizontalMove();
                                MarsSingelton<GameManager>.Instance.BanVerticalMove();

                                animationManager.PlayAnimation(animationManager.FightShootJump, animShootSpeed);
                                m_isJumpShoot = true;
                                animationManager.RemoveShootEndEvent(GroundShootEnd);
                                animationManager.AddShootEndEvent(JumpShootEnd);
                            }
                            break;
                        case ControlCharacterState.Fight_DoubleJump:
                            if (!m_isJumpShoot)
                            {
                                animationManager.AddShootEvent(DeployBullet);
                                MarsSingelton<GameManager>.Instance.BanHorizontalMove();
                                MarsSingelton<GameManager>.Instance.BanVerticalMove();

                                animationManager.PlayAnimation(animationManager.FightShootJump, animShootSpeed);
                                m_isJumpShoot = true;
                                animationManager.RemoveShootEndEvent(GroundShootEnd);
                                animationManager.AddShootEndEvent(JumpShootEnd);
                            }
                            break;
                    }
                }
                break;
            case ControlCharacterState.Fight_Run:

                // Refused while dead, hurt, jumping, shooting or already running.
                if (ctrlCharacterState != ControlCharacterState.Fight_Dead && ctrlCharacterState != ControlCharacterState.Fight_Jump && ctrlCharacterState != ControlCharacterState.Fight_DoubleJump && ctrlCharacterState != ControlCharacterState.Fight_Hurt && ctrlCharacterState != ControlCharacterState.Fight_Run && ctrlCharacterState != ControlCharacterState.Fight_Shoot)
                {
                    animationManager.PlayAnimation(animationManager.FightRun);
                    ctrlCharacterState = ControlCharacterState.Fight_Run;
                }

                break;

            case ControlCharacterState.Fight_Dead:
                if (ctrlCharacterState != ControlCharacterState.Fight_Dead)
                {
                    characterSound.FightDead();

                    motor.SetDead();
                    animationManager.ClearShootEvent();
                    // Both callback lists are emptied so that no shot or shot-end handler changes
                    // the state after death.
                    animationManager.ClearShootEndEvent();
                    animationManager.PlayAnimation(animationManager.FightDead);
                    ctrlCharacterState = ControlCharacterState.Fight_Dead;

                    MarsSingelton<UIManager>.Instance.BeginRebornEvent();
                }

                break;
            #endregion
        }
    }

    /// <summary>
    /// Counts the reborn in either mode. In parkour mode it only calls the trap's BeginAction and
    /// leaves the character state unchanged here.
    /// </summary>
    public void Reborn()
    {
        MarsSingelton<GameRecord>.Instance.RebornCount++;
        switch (MarsSingelton<GameManager>.Instance.GetGameState())
        {
            case GameState.Parkour:
                MarsSingelton<GameInfo>.Instance.Jiazi.BeginAction();
                break;
            case GameState.Fight:
                // Fight_Dead blocks Fight_Idle, so the state is cleared first. The Fight_Idle
                // request runs before m_isJumpShoot and IsFightGrounded are reset, so it uses
                // their values from before death; if either blocks it, the state stays Default.
                ctrlCharacterState = ControlCharacterState.Default;
                SetCharacterState(ControlCharacterState.Fight_Idle);
                MarsSingelton<GameManager>.Instance.AllowVerticalMove();
                MarsSingelton<GameManager>.Instance.AllowHorizontalMove();
                m_isJumpShoot = false;
                IsFightGrounded = true;
                status.Reborn();
                SetPlayerAlpha(0.8f);
                break;
        }
    }

    public void SetPlayerAlpha(float _alpha)
    {
        // Passed straight to animationManager.ChangeAlpha. Reborn uses 0.8.
        animationManager.ChangeAlpha(_alpha);
    }
    /// <summary>
    /// Sets the invulnerability timer that UpdateParkour counts down and the Dead branch checks.
    /// </summary>
    public void SetUndeadAbleTime(float _value)
    {
        m_unDeadableTime = _value;
    }

    /// <summary>
    /// Removes itself from animationManager.ShootCallback after firing, so each AddShootEvent in
    /// the shoot branch produces one bullet.
    /// </summary>
    private void DeployBullet()
    {
        characterSound.PlayShootSound();
        characterAttack.DepoleyBullet();
        animationManager.ShootCallback -= DeployBullet;
    }

    /// <summary>
    /// While carried by the trap, on the plant or held by the bat, the trap is destroyed.
    /// Otherwise, unless already dead, the trap is recorded and Dead is requested, and that request
    /// can still spare the character through invulnerability or a mount.
    /// </summary>
    public override void ColliderTrap(Transform _trapTrans)
    {
        if (IsGetByJiazi || IsOnDijingPlant || IsGetByBat)
        {
            MarsSingelton<GameInfo>.Instance.KillTrap(_trapTrans);
        }
        else
        {
            if (ctrlCharacterState != ControlCharacterState.Dead && ctrlCharacterState != ControlCharacterState.FlyAfterDead)
            {
                m_collideTrap = _trapTrans;
                SetCharacterState(ControlCharacterState.Dead);
            }
        }
    }

    /// <summary>
    /// Handler with the Spine Complete signature. While mounted it destroys the recorded trap,
    /// resumes the map and resets the state to Default.
    /// </summary>
    private void PartnerRun(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (m_isMounting)
        {
            if (m_collideTrap != null)
            {
                MarsSingelton<GameInfo>.Instance.KillTrap(m_collideTrap);
            }

            animationManager.PlayAnimation(animationManager.PartnerRunWithCharacter);
            MarsSingelton<GameCenter>.Instance.ResumeMap();

            ctrlCharacterState = ControlCharacterState.Default;
        }
    }

    /// <summary>
    /// Handler with the Spine Complete signature that restarts the fight run animation.
    /// </summary>
    private void FightRun(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        animationManager.PlayAnimation(animationManager.FightRun);
    }

    /// <summary>
    /// Sets Default first so that the next Fight_Idle or Fight_Run request passes its guard. It
    /// then gives back horizontal movement and unsubscribes itself.
    /// </summary>
    private void GroundShootEnd()
    {
        SetCharacterState(ControlCharacterState.Default);

        MarsSingelton<GameManager>.Instance.AllowHorizontalMove();

        animationManager.ShootEndCallback -= GroundShootEnd;

    }

    /// <summary>
    /// Like GroundShootEnd, but it also gives back vertical movement. m_isJumpShoot stays set until
    /// Grounded.
    /// </summary>
    private void JumpShootEnd()
    {
        SetCharacterState(ControlCharacterState.Default);
        MarsSingelton<GameManager>.Instance.AllowHorizontalMove();
        MarsSingelton<GameManager>.Instance.AllowVerticalMove();

        animationManager.ShootEndCallback -= JumpShootEnd;
    }

    /// <summary>
    /// 角色获得控制权
    /// </summary>
    private void FightIdle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Sets Default rather than Fight_Idle, which leaves the next state to UpdateMove or input.
        MarsSingelton<GameManager>.Instance.AllowVerticalMove();
        MarsSingelton<GameManager>.Instance.AllowHorizontalMove();
        SetCharacterState(ControlCharacterState.Default);
    }

    public override bool GetDirection()
    {
        return m_playerDirection;
    }
    /// <summary>
    /// Forwards only actual changes to the animation and motor direction.
    /// </summary>
    public void SetCharacterDir(bool dir)
    {
        if (m_playerDirection != dir)
        {
            m_playerDirection = dir;
            animationManager.SetDirection(dir);
            motor.SetDirection(dir);
        }
    }

    /// <summary>
    /// Type 0 switches to the parkour skeleton without a gun, faces left, snaps to the parkour
    /// point in Run and sorts at -4. Type 1 rebuilds the gun for the current gun index, loads the
    /// fight skeleton with it, sets the bullet type, snaps to the fight point in Fight_Run and
    /// sorts at 0. Any other value only adds the footstep subscription.
    /// </summary>
    public void SetSkeletonData(int type)
    {
        switch (type)
        {
            case 0: //change to parkour skeleton
                Destroy(gunTrans.gameObject);
                gunTrans = null;
                SetCharacterDir(false);
                animationManager.SetSkeletonData(skeleton_parkour, null, 0);
                SetCharacterColor(Color.black);
                MoveToParkourPoint();
                SetSortLayer(-4);
                break;
            case 1: //change to fight skeleton

                MarsSingelton<GameManager>.Instance.AllowHorizontalMove();
                MarsSingelton<GameManager>.Instance.AllowVerticalMove();

                // If a gun already exists it is destroyed, and a new gun is then created below.
                if (gunTrans != null)
                {
                    Destroy(gunTrans.gameObject);
                    gunTrans = null;
                }
                if (gunTrans == null)
                {
                    characterSound.SetCharacterSound(status.GetGunIndex());
                    if (skeleton_guns[status.GetGunIndex()] == null)
                    {
                        Debug.LogError("temp is null");
                    }
                    // The prefab is a Transform, so Instantiate returns a Transform clone. It is
                    // placed at gunPosition with local position zero.
                    gunTrans = Instantiate(skeleton_guns[status.GetGunIndex()], gunPosition.position, Quaternion.identity) as Transform;
                    if (gunTrans == null)
                    {
                        Debug.LogError("gungo is null");
                    }
                    gunTrans.parent = gunPosition;
                    gunTrans.localPosition = Vector3.zero;
                    gunTrans.renderer.sortingOrder = 1;
                }
                // The gun must be attached before the bullet index is set, because SetBulletIndex
                // reads animationManager.currentGun.
                animationManager.SetSkeletonData(skeleton_fight, gunTrans.gameObject, status.GetGunIndex());
                SetCharacterColor(Color.black);
                characterAttack.SetBulletIndex(status.GetGunIndex(), animationManager.currentGun.displayBullet);
                MoveToFightPoint();
                SetSortLayer(0);
                break;
        }

        // Subscribes the footstep handler on the skeleton's state after the skeleton data has been
        // changed.
        animationManager.GetSkeleton().state.Event += FootStepAnimEvemt;
    }

    private void FootStepAnimEvemt(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Plays the footstep sound only for the Spine event named by footStepName.
        if (e.Data.Name.Equals(footStepName))
        {
            characterSound.FootStep();
        }
    }
    /// <summary>
    /// Does nothing unless a gun exists, which means in fight mode. _index only selects the sounds;
    /// the gun prefab and bullet type come from status.GetGunIndex(). The state is reset to Default
    /// at the end.
    /// </summary>
    public void SetUpGun(int _index)
    {
        if (gunTrans == null)
        {
            return;
        }
        characterSound.SetCharacterSound(_index);
        Destroy(gunTrans.gameObject);

        gunTrans = Instantiate(skeleton_guns[status.GetGunIndex()], gunPosition.position, Quaternion.identity) as Transform;
        gunTrans.parent = gunPosition;
        gunTrans.localPosition = Vector3.zero;
        gunTrans.renderer.sortingOrder = 1;

        animationManager.SetSkeletonData(skeleton_fight, gunTrans.gameObject, status.GetGunIndex());
        characterAttack.SetBulletIndex(status.GetGunIndex(), animationManager.currentGun.displayBullet);
        SetCharacterState(ControlCharacterState.Default);
    }

    public void ResetAttackDemage()
    {
        characterAttack.ResetDemage();
    }

    public void LeveStep()
    {
        characterGrounded.LeaveStep();
    }

    /// <summary>
    /// Fight mode, unless dead: gives back vertical movement, marks the character grounded and
    /// starts the landing. An air shot that lands also gives back both directions and ends
    /// m_isJumpShoot. Parkour mode: requests Run and fires OnParkourGrounded once, then clears it.
    /// </summary>
    public override void Grounded()
    {
        if (MarsSingelton<GameManager>.Instance.GetGameState() == GameState.Fight && (ctrlCharacterState != ControlCharacterState.Fight_Dead))
        {
            MarsSingelton<GameManager>.Instance.AllowVerticalMove();
            IsFightGrounded = true;
            SetCharacterState(ControlCharacterState.Fight_Grounded);
            if (m_isJumpShoot)
            {
                MarsSingelton<GameManager>.Instance.AllowHorizontalMove();
                MarsSingelton<GameManager>.Instance.AllowVerticalMove();
                m_isJumpShoot = false;
            }

        }
        if (MarsSingelton<GameManager>.Instance.GetGameState() == GameState.Parkour)
        {
            SetCharacterState(ControlCharacterState.Run);
            if (OnParkourGrounded != null)
            {
                OnParkourGrounded();
                OnParkourGrounded = null;
            }
        }
    }

    public bool IsFightGrounded
    {
        get { return m_isGrounded; }
        set { m_isGrounded = value; }
    }

    /// <summary>
    /// 移动玩家
    /// </summary>
    private void UpdateMove()
    {
        if (MarsSingelton<GameManager>.Instance.Controllable && ctrlCharacterState != ControlCharacterState.Fight_Shoot && ctrlCharacterState != ControlCharacterState.Fight_Dead)
        {
            if (m_MoveDir == 1)
            {
                Move(Vector3.right);
                SetCharacterDir(true);
            }
            else if (m_MoveDir == -1)
            {
                Move(Vector3.left);
                SetCharacterDir(false);
            }
            else if (m_MoveDir == 0)
            {
                SetCharacterState(ControlCharacterState.Fight_Idle);
                m_MoveDir = 2;
            }
        }
    }

    /// <summary>
    /// 移动玩家
    /// </summary>
    /// <param name="_direction"></param>
    public void Move(Vector3 _direction)
    {
        switch (MarsSingelton<GameManager>.Instance.GetGameState())
        {
            case GameState.Fight:
                if (IsFightGrounded)
                {
                    SetCharacterState(ControlCharacterState.Fight_Run);
                }
                if (ctrlCharacterState != ControlCharacterState.Fight_Hurt && ctrlCharacterState != ControlCharacterState.Fight_Dead)
                {
                    MarsSingelton<GameCenter>.Instance.MapMove(_direction);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets health to 5 and queues a 2-unit walk that MapInitialize performs from UpdateFight.
    /// </summary>
    public void RunIntoTheSelfControlMap()
    {
        m_MoveDistance = 2f;
        status.SetHealth(5);
        MapEntryEvent += MapInitialize;
    }

    /// <summary>
    /// Requests the run state that matches the current game mode.
    /// </summary>
    public void RunOut()
    {
        if (MarsSingelton<GameManager>.Instance.GetGameState().Equals(GameState.Fight))
        {
            SetCharacterState(ControlCharacterState.Fight_Run);
        }

        if (MarsSingelton<GameManager>.Instance.GetGameState().Equals(GameState.Parkour))
        {
            SetCharacterState(ControlCharacterState.Run);
        }
    }

    /// <summary>
    /// 根据需要，会向左走一段距离
    /// 或者同房间内会随角色移动速度一起移动
    /// </summary>
    public void MapInitialize()
    {
        if (m_MoveDistance > 0)
        {
            Move(Vector3.left);
            m_MoveDistance = m_MoveDistance - Contant.LayerSpeed[1] * Time.deltaTime;
        }
        else
        {
            MarsSingelton<GameCenter>.Instance.AllowInputControl();
            MarsSingelton<GameInfo>.Instance.StartEnemyAI();
            m_MoveDistance = 0f;
            if (MarsSingelton<GameManager>.Instance.theMapManager.GetCurrentMaptype() == CMapType.Map_STORE)
            {
                SetCharacterState(ControlCharacterState.Fight_Idle);
            }
            MapEntryEvent -= MapInitialize;
        }
    }

    /// <summary>
    /// The flag is recorded even before a skeleton is loaded. SetSkeletonData later paints the
    /// character black, which replaces this colour.
    /// </summary>
    public void MakePlayerOutside()
    {
        m_isOutside = true;
        if (animationManager.GetSkeleton().skeleton != null)
        {
            SetCharacterColor(m_ColorOutside);
        }
    }

    public void MakePlayerInside()
    {
        m_isOutside = false;
        if (animationManager.GetSkeleton().skeleton != null)
        {
            SetCharacterColor(m_ColorInside);
        }
    }

    /// <summary>
    /// Sets only the red, green and blue channels, so alpha set through SetPlayerAlpha is kept. The
    /// gun skeleton is tinted too when there is one.
    /// </summary>
    private void SetCharacterColor(Color _color)
    {
        animationManager.GetSkeleton().skeleton.R = _color.r;
        animationManager.GetSkeleton().skeleton.G = _color.g;
        animationManager.GetSkeleton().skeleton.B = _color.b;

        if (animationManager.GetGunSkeleton() != null)
        {
            animationManager.GetGunSkeleton().skeleton.R = _color.r;
            animationManager.GetGunSkeleton().skeleton.G = _color.g;
            animationManager.GetGunSkeleton().skeleton.B = _color.b;
        }
    }

    #region PlayerInit

    /// <summary>
    /// 初始化角色的坐标位置
    /// </summary>
    /// <param name="_targetPosition">需要移动的目标坐标</param>
    public void SetTargetPosition(Transform _targetPosition)
    {
        m_targetPosition = _targetPosition;
    }

    /// <summary>
    /// 预设角色的各个坐标位置
    /// </summary>
    /// <param name="_ori">初始位置</param>
    /// <param name="_parkour">跑酷位置</param>
    /// <param name="_fight">战斗位置</param>
    public void SetPoints(Transform _ori, Transform _parkour, Transform _fight)
    {
        m_OriPosition = _ori;
        m_parkourPosition = _parkour;
        m_FightPosition = _fight;
    }

    /// <summary>
    /// 初始化角色跑酷玩法位置
    /// </summary>
    private void BeginMoveToParkourPoint(float _speed)
    {
        m_targetPosition = m_parkourPosition;
        SetCharacterState(ControlCharacterState.Run);
        m_startSpeed = _speed;
        CharacterEvent += MoveOri;
    }

    private void MoveToParkourPoint()
    {
        // The motor position is kept equal to the new transform position.
        myTransform.position = m_parkourPosition.position;
        motor.currentPosition = m_parkourPosition.position;
        SetCharacterState(ControlCharacterState.Run);
    }

    private void MoveToFightPoint()
    {
        myTransform.position = m_FightPosition.position;
        motor.currentPosition = m_FightPosition.position;
        SetCharacterState(ControlCharacterState.Fight_Run);
    }

    /// <summary>
    /// 角色坐标移动(按照速度，坐标差值)
    /// </summary>
    private void MoveOri()
    {
        if (m_startSpeed > Contant.LayerSpeed[1])
        {
            m_startSpeed = Mathf.Lerp(m_startSpeed, Contant.LayerSpeed[1], 2 * Time.deltaTime);
        }

        myTransform.position = myTransform.position + (m_targetPosition.position - myTransform.position).normalized * m_startSpeed * Time.deltaTime;
        if (Mathf.Abs(myTransform.position.x - m_targetPosition.position.x) <= 0.2f)
        {
            myTransform.position = m_targetPosition.position;
            motor.currentPosition = m_targetPosition.position;
            MarsSingelton<GameCenter>.Instance.CharacterInitDone();
            CharacterEvent -= MoveOri;
        }
    }

    #endregion

    /// <summary>
    /// The own model is hidden, and player and animationManager now point at the partner. Later
    /// animation requests in SetCharacterState therefore play on the partner, and the motor and
    /// collider switch to the mount.
    /// </summary>
    public void RideOnMounting(Transform _partner, SpineAnimationManager _animationManager, int _mountingIndex)
    {
        m_isMounting = true;
        player.SetActive(false);
        player = _partner.gameObject;
        animationManager = _animationManager;
        animationManager.InitHeadAttachment();

        motor.RideOnMounting(_mountingIndex);
        characterCollider.RideOnMounting();
    }

    /// <summary>
    /// The partner run is played on the partner's manager before animationManager is switched back.
    /// The role model is then restored, all traps are destroyed and a jump is requested.
    /// </summary>
    public void OffMounting()
    {
        m_isMounting = false;

        player.transform.parent = null;

        player = null;
        player = MarsSingelton<GameInfo>.Instance.role.m_characterModel.gameObject;
        animationManager.PlayAnimation(animationManager.PartnerRun);
        animationManager = player.GetComponent<SpineAnimationManager>();

        player.SetActive(true);
        motor.OffMounting();
        characterCollider.OffMounting();
        MarsSingelton<GameInfo>.Instance.KillTrapALL();
        SetCharacterState(ControlCharacterState.Jump);
    }

    /// <summary>
    /// Reacts to a Spine event named "footstep" with a camera shake and the monster step sound.
    /// </summary>
    private void AnimEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals("footstep"))
        {
            MarsSingelton<CameraController>.Instance.StepShake();
            characterSound.MonsterStep();
        }
    }

    /// <summary>
    /// Reacts to a Spine event named "step" with the shark step sound.
    /// </summary>
    private void SharkStepEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals("step"))
        {
            characterSound.SharkStep();
        }
    }

    /// <summary>
    /// The motor is stopped on every call, even when the character was already stopped.
    /// </summary>
    public void Stop()
    {
        if (!m_isStop)
        {
            m_isStop = true;
        }

        motor.Stop();
    }

    public void Restart()
    {
        m_isStop = false;

        motor.Resume();
    }

    /// <summary>
    /// Bat capture: control is banned, the circle collider is turned off and the fly animation
    /// plays; the state itself is not changed.
    /// </summary>
    public void Fly()
    {
        isGetByBat = true;
        MarsSingelton<GameManager>.Instance.BanControl();
        this.GetInterfaceComponent<CircleCollider2D>().enabled = false;
        SetCharacterState(ControlCharacterState.Fly);
    }
    /// <summary>
    /// Reverses Fly, then requests Jump and destroys all traps.
    /// </summary>
    public void StopFly()
    {
        isGetByBat = false;
        MarsSingelton<GameManager>.Instance.AllowControl();
        motor.ResumeGroundTest();
        this.GetInterfaceComponent<CircleCollider2D>().enabled = true;
        SetCharacterState(ControlCharacterState.Jump);
        MarsSingelton<GameInfo>.Instance.KillTrapALL();
    }

    /// <summary>
    /// The GameInfo count decides the reward, not m_currentGold. For example, if the GameInfo count
    /// reaches 20 on a pickup, that count resets, Score2Holy is added and a holy is granted. The UI
    /// is told on every pickup.
    /// </summary>
    public void GetGold(Vector3 _position, Transform _parent)
    {
        characterEffect.GetGold(_position, _parent);
        m_currentGold++;
        MarsSingelton<GameInfo>.Instance.AddCurrentGold();
        if (MarsSingelton<GameInfo>.Instance.GetCurrentGold() >= 20)
        {
            MarsSingelton<GameInfo>.Instance.ResetCurrentGold();
            MarsSingelton<GameInfo>.Instance.AddCurrentScore(Contant.Score2Holy);
            characterSound.GetGoldFull();
            MarsSingelton<GameInfo>.Instance.AddCurrentHoly();
        }
        else
        {
            characterSound.GetGold();
        }
        MarsSingelton<UIManager>.Instance.GetOneHoly();
    }

    public int GetCurrentGoldCount()
    {
        return m_currentGold;
    }

    /// <summary>
    /// Uses the local counter: the 20th coin resets it to 0 and adds Score2Holy, without granting a
    /// holy.
    /// </summary>
    public void GetOneFightGold(Vector3 _position, Transform _parent)
    {
        characterEffect.GetGold(_position, _parent);
        m_currentGold++;
        if (m_currentGold >= 20)
        {
            m_currentGold = 0;
            MarsSingelton<GameInfo>.Instance.AddCurrentScore(Contant.Score2Holy);
            characterSound.GetGoldFull();
        }
        else
        {
            characterSound.GetGold();
        }
    }

    public void GetOneFightGem(Vector3 _position, Transform _parent)
    {
        MarsSingelton<GameInfo>.Instance.AddCurrentGem();
        characterEffect.GetGold(_position, _parent);
        characterSound.GetGold();
    }

    public bool IsMapTranslate
    {
        get { return m_isMapTranslate; }
        set { m_isMapTranslate = value; }
    }

    /// <summary>
    /// 当战斗地图切会话时，角色要拼命跑
    /// </summary>
    public void RunWhenTransMap()
    {
        if (MarsSingelton<GameManager>.Instance.GetGameState() == GameState.Fight && ctrlCharacterState != ControlCharacterState.Fight_Run)
        {
            SetCharacterState(ControlCharacterState.Fight_Run);
        }
    }

    /// <summary>
    /// After the fly animation, DeadFly is stored. The Run and Jump guards do not list DeadFly, so
    /// those requests still pass. The character is parented under the trap, and Stop pauses the
    /// CharacterEvent handlers, including the fall check.
    /// </summary>
    public void BeGetByJiazi()
    {
        SetCharacterState(ControlCharacterState.Fly);
        ctrlCharacterState = ControlCharacterState.DeadFly;

        MarsSingelton<GameCenter>.Instance.ResumeMap();

        myTransform.parent = MarsSingelton<GameInfo>.Instance.Jiazi.transform;
        myTransform.localPosition = new Vector3(0, -0.5f, 0);
        motor.StopGroundTest();
        Stop();
        this.GetInterfaceComponent<CircleCollider2D>().enabled = false;
        isGetByJiazi = true;
    }

    /// <summary>
    /// Run is requested first, while the character is still parented, then the capture is undone.
    /// </summary>
    public void DropByJiazi()
    {
        SetCharacterState(ControlCharacterState.Run);
        ResetFromJiazi();
    }

    /// <summary>
    /// Undoes BeGetByJiazi and re-arms the fall check, which had removed itself when it fired or
    /// had been paused by Stop.
    /// </summary>
    private void ResetFromJiazi()
    {
        myTransform.parent = null;

        MarsSingelton<GameInfo>.Instance.KillTrapALL();
        CharacterEvent += FallDownEvent;
        MarsSingelton<UIManager>.Instance.IntoParkourUI();
        Restart();
        motor.ResumeGroundTest();
        this.GetInterfaceComponent<CircleCollider2D>().enabled = true;
        isGetByJiazi = false;
    }

    public bool IsGetByJiazi
    {
        get
        {
            return isGetByJiazi;
        }
    }

    public bool IsOnDijingPlant
    {
        get
        {
            return isOnDijingPlant;
        }
    }

    public bool IsGetByBat
    {
        get
        {
            return isGetByBat;
        }
    }

    /// <summary>
    /// While on the plant, updates and the motor are paused and trap collisions destroy the trap.
    /// </summary>
    public void BeGetByDijing()
    {
        isOnDijingPlant = true;
        Stop();
    }

    public void DropByDijing()
    {
        isOnDijingPlant = false;
        Restart();
    }

    /// <summary>
    /// The motor launches the character and the fly animation plays. Default reopens the Run guard
    /// so that the landing can return to Run. Control is banned until Grounded fires
    /// OnParkourGrounded and AllowControl runs once.
    /// </summary>
    internal void FlowerJump(float flowerJumpSpeed)
    {
        motor.FlowerJump(flowerJumpSpeed);
        SetCharacterState(ControlCharacterState.Fly);
        ctrlCharacterState = ControlCharacterState.Default;
        MarsSingelton<GameManager>.Instance.BanControl();
        OnParkourGrounded += MarsSingelton<GameManager>.Instance.AllowControl;
    }

    public void TrapJump()
    {
        // Default is stored first so that the Jump guard passes even in mid-air, which gives a
        // fresh jump instead of a double jump.
        if (ctrlCharacterState != ControlCharacterState.Dead)
        {
            ctrlCharacterState = ControlCharacterState.Default;
            SetCharacterState(ControlCharacterState.Jump);
        }
    }

    /// <summary>
    /// Serializable, so the skeletonMountings array can be edited in the Unity inspector.
    /// </summary>
    [System.Serializable]
    public class MountingInfo
    {
        public SkeletonDataAsset mountingSkeleton;
        public Vector3 mountingLocalScale;
        public string animRun;
        public string animJump;
    }
}
