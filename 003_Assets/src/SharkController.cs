/*
 * Drives a second ride-able partner through the same cycle as the monster partner, but with no
 * jumping or gravity. ResetShark installs DoReset, which starts a cooldown; after it, the
 * endless-mode ride button or a collectable icon calls MoveInCamera. MoveIn carries the partner
 * right until it can mount the player, BeginDuration times the ride, and MoveOutCamera's MoveOut
 * sinks it downward before ResetShark restarts the cycle. All per-frame motion comes from handlers
 * subscribed to SharkEvent, which Update runs before applying the accumulated movement.
 */
using UnityEngine;
using System.Collections;

public class SharkController : MarsBehaviour
{
    private Transform myTransform;

    private SpineAnimationManager spineAnimation;

    private PartnerGrounded partnerGrounded;

    private Transform targetPosition;

    /// <summary>
    /// Per-frame velocity: handlers add to it, and Move applies it scaled by Time.deltaTime and
    /// then clears it.
    /// </summary>
    private Vector3 movement;

    /// <summary>
    /// Spawned platform instance; mountingGround is the prefab it is created from.
    /// </summary>
    private Transform theMountingGround;

    public Transform mountingGround;

    public Transform enableIcon;

    public delegate void SharkHandler();
    /// <summary>
    /// Handler chain invoked by Update; the set of subscribers encodes the current phase.
    /// </summary>
    public SharkHandler SharkEvent;

    private float G = -36f;

    private float verticalSpeed;

    private bool isGrounded;

    /// <summary>
    /// Lets Update start the run animation once, on the first frame.
    /// </summary>
    private bool isBeginRun;

    private float CD;

    private float duration;

    private float groundTime;

    private bool canDoSkill;

    private Transform sharkIcon;

    private float iconTime;

    private bool isIconGeted;

    /// <summary>
    /// Starts true, so only Restart can begin the cycle and Exit acts only after a Restart.
    /// </summary>
    private bool isExit;

    private bool isSharkMoveIn;

    private AudioClip sfx_in;

    private AudioClip sfx_step;

    private bool isFirst;

    private void Start()
    {
        MarsSingelton<PetManager>.Instance.RegisterShark(this);
        myTransform = base.transform;
        sfx_in = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_IN[4]);
        sfx_step = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxPet/Pet_Step_Shark");
        targetPosition = MarsSingelton<GameManager>.Instance.characterParkourPoint;
        spineAnimation = this.GetInterfaceComponent<SpineAnimationManager>();
        isSharkMoveIn = false;
        isBeginRun = false;
        // The level always comes from DataManager, whatever the mode.
        int num = MarsSingelton<DataManager>.Instance.GetRolePetLevel(4);
        CD = MarsSingelton<DataManager>.Instance.GetPetCD(1005, num);
        duration = MarsSingelton<DataManager>.Instance.GetPetDuration(1005, num);
        if (MarsSingelton<GameInfo>.Instance.IsEndLess)
        {
            // Endless mode halves the cooldown and doubles the ride, e.g. 20 and 8 seconds become
            // 10 and 16.
            CD = CD / 2f;
            duration *= 2f;
        }
        canDoSkill = true;
        isExit = true;
        // Assignment replaces GameCenter's current ride handler, so whichever partner's Start runs
        // last receives the ride button.
        MarsSingelton<GameCenter>.Instance.onEnableRide = new GameCenter.EnableRideHandler(EnableRide);
    }

    /// <summary>
    /// Stops coroutines and drops every handler, leaving only DoReset; handlers needed after a
    /// reset must be added after this call.
    /// </summary>
    public void ResetShark()
    {
        base.StopAllCoroutines();
        this.SharkEvent = null;
        this.SharkEvent += new SharkHandler(this.DoReset);
    }

    /// <summary>
    /// Polled each frame until canDoSkill allows it; it then places the shark at the start point,
    /// starts the cooldown for the current mode and unsubscribes itself.
    /// </summary>
    private void DoReset()
    {
        if (canDoSkill)
        {
            myTransform.position = MarsSingelton<GameManager>.Instance.partnerStartPoint.position;
            targetPosition = MarsSingelton<GameManager>.Instance.characterParkourPoint;
            Resume();
            if (MarsSingelton<GameInfo>.Instance.IsEndLess)
            {
                base.StartCoroutine("BeginEndlessCD");
            }
            else
            {
                base.StartCoroutine("BeginCD");
            }
            this.SharkEvent -= new SharkHandler(this.DoReset);
        }
    }

    /// <summary>
    /// Reports the remaining cooldown fraction to the UI each frame, e.g. 0.5 halfway through, then
    /// shows the ride button if the skill is still allowed.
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
    /// Ride-button path for endless mode; it hides the button after starting the approach.
    /// </summary>
    public void EnableRide()
    {
        if (canDoSkill && canDoSkill)
        {
            MoveInCamera();
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_in);
            MarsSingelton<UIManager>.Instance.EnableRideBtn(false);
        }
    }

    /// <summary>
    /// Waits CD seconds, then spawns a new icon at the shark's x and height 4.5 and hands it to
    /// BeginIcon.
    /// </summary>
    public IEnumerator BeginCD()
    {
        yield return new WaitForSeconds(CD);
        if (canDoSkill)
        {
            sharkIcon = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, enableIcon);
            sharkIcon.position = new Vector3(myTransform.position.x, 4.5f, myTransform.position.z);
            base.StartCoroutine(BeginIcon());
        }
    }

    private IEnumerator BeginIcon()
    {
        // Every loop rechecks sharkIcon for null, because ClearInfos can despawn and clear it
        // while this coroutine keeps running.
        while (sharkIcon != null && sharkIcon.position.x < 10f)
        {
            // The outbound leg moves right at 6 units per second until x reaches 10; z follows the
            // character so the 2D distance test matches.
            sharkIcon.position += Vector3.right * Time.deltaTime * 6f;
            CTransform.SetZ(sharkIcon, MarsSingelton<GameInfo>.Instance.role.m_Character.position.z);
            yield return null;
        }
        if (sharkIcon == null)
        {
            yield break;
        }
        isIconGeted = false;
        while (sharkIcon != null && sharkIcon.position.x > -2f)
        {
            sharkIcon.position -= Vector3.right * Time.deltaTime * 6f;
            CTransform.SetZ(sharkIcon, MarsSingelton<GameInfo>.Instance.role.m_Character.position.z);
            // Pickup requires the character within 1 unit in x and y and the skill enabled; the
            // loop exits at once because the icon is already despawned.
            if (canDoSkill && Vector2.Distance(MarsSingelton<GameInfo>.Instance.role.m_Character.position, sharkIcon.position) <= 1f)
            {
                isIconGeted = true;
                CTransform.Despawn(sharkIcon);
                sharkIcon = null;
                if (canDoSkill)
                {
                    MoveInCamera();
                    MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_in);
                }
                break;
            }
            yield return null;
        }
        // An icon that passed x = -2 uncollected is removed and the cycle restarts; an icon
        // already cleared elsewhere is left alone.
        if (!isIconGeted && sharkIcon != null)
        {
            CTransform.Despawn(sharkIcon);
            sharkIcon = null;
            this.ResetShark();
        }
    }

    /// <summary>
    /// In endless mode the map runs at double speed during the ride and returns to 1 after
    /// MoveOutCamera.
    /// </summary>
    public IEnumerator BeginDuration()
    {
        if (MarsSingelton<GameInfo>.Instance.IsEndLess)
        {
            MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(2f);
        }
        yield return new WaitForSeconds(duration);
        this.MoveOutCamera();
        if (MarsSingelton<GameInfo>.Instance.IsEndLess)
        {
            MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(1f);
        }
    }

    /// <summary>
    /// Handlers run before Move, so the velocity they add is applied in the same frame.
    /// </summary>
    private void Update()
    {
        if (!this.isBeginRun)
        {
            this.SetRunAnim();
            this.isBeginRun = true;
        }
        if (this.SharkEvent != null)
        {
            this.SharkEvent.Invoke();
        }
        this.Move();
    }

    private void SetRunAnim()
    {
        this.spineAnimation.PlayAnimation(spineAnimation.PartnerRun);
    }

    /// <summary>
    /// Rises at 3 units per second until y reaches 0, about one second from -3, then snaps to (0,
    /// 0, 3.2) and unsubscribes.
    /// </summary>
    private void MoveUpGroundPlatform()
    {
        if (this.theMountingGround.position.y < 0f)
        {
            this.theMountingGround.position += Vector3.up * 3f * Time.deltaTime;
            return;
        }
        this.theMountingGround.position = new Vector3(0f, 0f, 3.2f);
        this.SharkEvent -= new SharkHandler(this.MoveUpGroundPlatform);
    }

    /// <summary>
    /// Same motion as MoveUpGroundPlatform but stops at y 3.5; ClearInfos removes it together with
    /// the other raising handler.
    /// </summary>
    private void MoveOverGroundPlatform()
    {
        if (this.theMountingGround.position.y < 3.5f)
        {
            this.theMountingGround.position += Vector3.up * 3f * Time.deltaTime;
            return;
        }
        this.theMountingGround.position = new Vector3(0f, 3.5f, 3.2f);
        this.SharkEvent -= new SharkHandler(this.MoveOverGroundPlatform);
    }

    /// <summary>
    /// Once groundTime runs out, lowers the platform at 3 units per second to -2, then detaches the
    /// shark from the character and despawns the platform; with no platform it goes straight to the
    /// detach.
    /// </summary>
    private void MoveDownGroundPlatform()
    {
        if (this.groundTime > 0f)
        {
            this.groundTime -= Time.deltaTime;
            return;
        }
        if (this.theMountingGround != null && this.theMountingGround.position.y > -2f)
        {
            this.theMountingGround.position -= Vector3.up * 3f * Time.deltaTime;
            return;
        }
        this.myTransform.parent = null;
        if (this.theMountingGround != null)
        {
            CTransform.Despawn(this.theMountingGround);
            this.theMountingGround = null;
        }
        this.SharkEvent -= new SharkHandler(this.MoveDownGroundPlatform);
    }

    /// <summary>
    /// Subscribes the step sound and asks PetManager to send the other pets out. It then spawns the
    /// platform at y -3 and runs MoveIn and MoveUpGroundPlatform side by side.
    /// </summary>
    public void MoveInCamera()
    {
        this.isSharkMoveIn = true;
        this.spineAnimation.GetSkeleton().state.Event += this.FootStepEvent;
        MarsSingelton<PetManager>.Instance.ExcuteOetOutWithoutMounting();
        this.theMountingGround = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool,
                         this.mountingGround, new Vector3(0f, -3f, 3.2f), Quaternion.identity);
        this.SharkEvent += new SharkHandler(this.MoveIn);
        this.SharkEvent += new SharkHandler(this.MoveUpGroundPlatform);
    }

    /// <summary>
    /// Releases the player and starts MoveOut; PetManager brings the other pets back.
    /// </summary>
    public void MoveOutCamera()
    {
        isSharkMoveIn = false;
        MarsSingelton<GameCenter>.Instance.OffMounting();
        this.SharkEvent += new SharkHandler(this.MoveOut);
        MarsSingelton<PetManager>.Instance.ExcutePetInWitoutMount();
    }

    /// <summary>
    /// Walks right at 5 units per second to the parkour point's x, snaps onto it, and retries
    /// mounting each frame until the character is alive, not caught, not stopped and within 2
    /// units.
    /// </summary>
    private void MoveIn()
    {
        if (targetPosition == null)
        {
            targetPosition = MarsSingelton<GameManager>.Instance.characterParkourPoint;
            return;
        }
        if (this.myTransform.position.x < this.targetPosition.position.x)
        {
            this.movement += Vector3.right * 5f;
            return;
        }
        this.myTransform.position += new Vector3(this.targetPosition.position.x - this.myTransform.position.x, 0f, 0f);
        if (MarsSingelton<GameInfo>.Instance.role.m_System.ctrlCharacterState == ControlCharacterState.Dead || MarsSingelton<GameInfo>.Instance.role.m_System.IsGetByJiazi || MarsSingelton<GameInfo>.Instance.role.m_System.m_isStop)
        {
            return;
        }
        if (Vector3.Distance(MarsSingelton<GameInfo>.Instance.role.m_Character.position, this.myTransform.position) >= 2f)
        {
            return;
        }
        // Snaps the character onto the shark and parents the shark to it; RideOnMounting gets
        // index 1 where the monster partner passes 0.
        MarsSingelton<GameInfo>.Instance.role.m_Character.position = this.myTransform.position;
        this.myTransform.parent = MarsSingelton<GameInfo>.Instance.role.m_Character;
        this.spineAnimation.PlayAnimation(this.spineAnimation.PartnerRunWithCharacter);
        MarsSingelton<GameCenter>.Instance.RideOnMounting(this.myTransform, this.spineAnimation, 1);
        this.transform.renderer.sortingOrder = 0;
        base.StartCoroutine("BeginDuration");
        this.SharkEvent -= new SharkHandler(this.MoveIn);
    }

    /// <summary>
    /// Sinks at 5 units per second until y reaches -5, then resets; ResetShark wipes all handlers,
    /// so MoveDownGroundPlatform must be added after it.
    /// </summary>
    private void MoveOut()
    {
        if (this.myTransform.position.y > -5f)
        {
            this.movement -= Vector3.up * 5f;
            return;
        }
        this.myTransform.position = MarsSingelton<GameManager>.Instance.partnerStartPoint.position;
        this.ResetShark();
        this.spineAnimation.GetSkeleton().state.Event -= this.FootStepEvent;
        this.SharkEvent -= new SharkHandler(this.MoveOut);
        this.groundTime = 1f;
        this.SharkEvent += new SharkHandler(this.MoveDownGroundPlatform);
    }

    private void Move()
    {
        this.myTransform.position += this.movement * Time.deltaTime;
        this.movement = Vector3.zero;
    }

    private void FootStepEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals("step"))
        {
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_step);
        }
    }

    internal void Stop()
    {
        canDoSkill = false;
    }

    internal void Resume()
    {
        canDoSkill = true;
    }

    /// <summary>
    /// Runs once per Restart: if the shark is approaching or riding, it releases the player and
    /// replaces MoveIn with MoveOut.
    /// </summary>
    internal void Exit()
    {
        if (!isExit)
        {
            isExit = true;
            if (isSharkMoveIn)
            {
                MarsSingelton<GameCenter>.Instance.OffMounting();
                this.SharkEvent -= new SharkHandler(this.MoveIn);
                this.SharkEvent += new SharkHandler(this.MoveOut);
                isSharkMoveIn = false;
            }
        }
    }

    public void Restart()
    {
        if (isExit)
        {
            canDoSkill = true;
            isExit = false;
            this.ResetShark();
        }
    }

    /// <summary>
    /// Does not stop coroutines: clearing sharkIcon lets BeginIcon's null checks end it, and the
    /// raising handlers are removed so they do not run against the despawned platform.
    /// </summary>
    internal void ClearInfos()
    {
        if (theMountingGround != null)
        {
            CTransform.Despawn(theMountingGround);
            theMountingGround = null;
            this.SharkEvent -= new SharkHandler(this.MoveUpGroundPlatform);
            this.SharkEvent -= new SharkHandler(this.MoveOverGroundPlatform);
        }
        if (sharkIcon != null)
        {
            CTransform.Despawn(sharkIcon);
            sharkIcon = null;
        }
    }
}
