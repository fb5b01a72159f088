/*
 * Moves a pet in from a start point to a confirm point. It waits out a cooldown, runs forward to a
 * third point to use its skill, and afterwards settles back at the confirm point. Motion comes
 * only from writing movement.velocity2D, which Update copies into the Rigidbody2D every frame.
 * Each move coroutine fires OnMoveEnd once on arrival and then clears it, so steps are chained by
 * setting that delegate around a move. isOut and isStop gate entering, confirming and restarting
 * the cooldown. DoSkill does nothing in this class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetBase:MarsBehaviour {
	public enum BaseAnimState{
		B_Idle,
		B_Run,
		B_Jump,
		B_Default
	}
	public delegate void MoveEndDelegate();
	public delegate void SkillDelegate();
	public int petID;
	public int petIndex;
	public Transform startPoint;
	public Transform confirmPoint;
	public Transform forwardPoint;
	public Movement movement;
	public Transform petTrans;
	public float Grivaty;
	public float Mass;
	public float JumpOriSpeed;
	public float moveSpeed;
	public LayerMask groundLayer;
	public bool forwardDir;
	protected Transform myTrans;
	protected Rigidbody2D myRigidbody;
	protected SkeletonAnimation skeletonAnimation;
	protected SkeletonRenderer skeletonRenderer;
	protected AnimationBase animBase;
	protected bool isGrounded;
	protected bool isOut;
	protected bool isSkilling;
	protected bool isStop;
	protected int petLevel;
	protected int petCD;
	protected int petDuration;
	private BaseAnimState animState;
	private bool isConfirm;
	private Vector3 groundLineDir = new Vector3(0,-1,0);
	private bool isInit;
	private AudioClip sfx_in;
	public MoveEndDelegate OnMoveEnd;
	public SkillDelegate OnEndSkill;
	public class Movement{
		public Vector3 velocity2D;
	}
	public virtual void OnEnable() {
		Init();
	}
	public virtual void Init() {
		myTrans = transform;
		myRigidbody = rigidbody2D;
		movement = new Movement();
		skeletonAnimation =petTrans.GetComponent<SkeletonAnimation>();
		skeletonRenderer = petTrans.GetComponent<SkeletonRenderer>();
		animBase = GetInterfaceComponent<AnimationBase>();
		// Level slots are indexed by the pet ID minus 1001, so pet 1001 reads slot 0. Cooldown and
		// duration then come from the ID and that level.
		petLevel = MarsSingelton<DataManager>.Instance.GetRolePetLevel(petID-1001);
		petCD = MarsSingelton<DataManager>.Instance.GetPetCD(petID,petLevel);
		petDuration = MarsSingelton<DataManager>.Instance.GetPetDuration(petID,petLevel);
		animState = BaseAnimState.B_Default;
		isConfirm = false;
		// isOut starts true so that the first MakePetIn gets past its guard.
		isOut = true;
		// Anchors are found by name on every Init; each one must exist in the scene, or reading
		// .transform fails.
		startPoint = GameObject.Find("Position_Baobao_Origin").transform;
		confirmPoint = GameObject.Find("Position_Baobao").transform;
		forwardPoint = GameObject.Find("Position_Baobao_Forward").transform;
		myTrans.position = startPoint.position;
		isStop = false;
		
		animBase.Init(skeletonAnimation);
		MarsSingelton<GameInfo>.Instance.RegisterGroundBaobao(petID,myTrans,this);
		sfx_in = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_IN[petIndex]);
	}
	public virtual void Update () {
		// Velocity is reapplied every frame, so the body moves only at the speed that
		// movement.velocity2D holds. z follows the character's z.
		myRigidbody.velocity = movement.velocity2D;
		myTrans.SetZ(MarsSingelton<GameInfo>.Instance.role.m_Character.position.z);
	}
	/// <summary>
	/// Restarts the cycle only when the pet is in and not stopped. It settles at the confirm point,
	/// clears isSkilling and starts the cooldown.
	/// </summary>
	public virtual void ResetBaobao() {
		if (isOut) {
			return;
		}
		if (isStop) {
			return;
		}
		MakePetConfirmed();	
		isSkilling = false;
		StartCoroutine(BeginCD());
	}
	public virtual void WaitDuration() {
		StartCoroutine("BeginDuration");
	}
	public virtual void DoSkill() {
	}
	public virtual void ResetPet() {
		OnMoveEnd = null;
		OnEndSkill = null;
		myTrans.parent = null;
		isConfirm = false;
		isSkilling = false;
		animState = BaseAnimState.B_Default;
		myTrans.position = startPoint.position;
		// Stopping every coroutine keeps an old move or timer from writing velocity. Forcing isOut
		// to true lets MakePetIn pass its guard.
		StopAllCoroutines();
		isOut = true;
		MakePetIn();
	}
	public virtual void MakePetIn() {
		if (!isOut) {
			return;
		}
		if(isStop) {
			return;
		}
		Resume();
		isOut = false;
		SetAnimFilpx(forwardDir);
		StopAllCoroutines();
		SetAnimState(BaseAnimState.B_Run);
		if(sfx_in!=null) {
			MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_in);
		}
		StartCoroutine("MovePetIn");
		// On arrival, MakePetConfirmed runs first and then ResetBaobao, which starts the cooldown.
		// SetMoveEnd drops any earlier handler.
		SetMoveEnd(MakePetConfirmed);
		AddMoveEnd(ResetBaobao);
	}
	public virtual void MakePetOut() {
		if(isOut) {
			return;
		}
		isOut = true;
		SetAnimFilpx(!forwardDir);
		StopAllCoroutines();
		SetAnimState(BaseAnimState.B_Run);
		myTrans.parent = null;
		StartCoroutine("MovePetOut");
	}
	public virtual void MakePetForward() {
		StopAllCoroutines();
		SetAnimState(BaseAnimState.B_Run);
		StartCoroutine("MoveForward");
	}
	public virtual void MakePetConfirmed() {
		if(isOut) {
			return;
		}
		StopAllCoroutines();
		StartCoroutine("AdjustPetPosition");
	}

	public IEnumerator MovePetIn() {
		while (myTrans.position.x < confirmPoint.position.x) {
			movement.velocity2D.x = moveSpeed;
			yield return null;
		}
		if(OnMoveEnd!=null) {
			OnMoveEnd();
			OnMoveEnd=null;
		}
		// Snaps x onto the confirm point to remove the last frame's overshoot.
		myTrans.position += new Vector3(confirmPoint.position.x - myTrans.position.x,0,0);
		movement.velocity2D.x = 0;
		isConfirm = true;
	}

	public IEnumerator MovePetOut() {
		myTrans.parent = null;
		while (myTrans.position.x > startPoint.position.x) {
			// The pet leaves at twice its entry speed.
			movement.velocity2D.x = -moveSpeed*2;
			yield return null;
		}
		if(OnMoveEnd!=null) {
			OnMoveEnd();
			OnMoveEnd=null;
		}
		myTrans.position += new Vector3(startPoint.position.x - myTrans.position.x,0,0);
		movement.velocity2D.x = 0;
		
	}

	public IEnumerator MoveForward() {
		while (myTrans.position.x < forwardPoint.position.x) {
			movement.velocity2D.x = moveSpeed;
			yield return null;
		}
		Debug.Log("has forward");
		if(OnMoveEnd!=null) {
			OnMoveEnd();
			OnMoveEnd=null;
		}
		movement.velocity2D.x = 0;
	}
	public IEnumerator AdjustPetPosition() {
		while (true) {
			// Speed is proportional to the gap, so the pet eases onto the confirm point and holds
			// there; for example, 0.4 units behind gives 0.4 units per second. This loop never
			// ends by itself; only StopAllCoroutines ends it.
			movement.velocity2D.x = confirmPoint.position.x - myTrans.position.x;
			yield return null;
		}
	}
	public IEnumerator BeginCD() {
		// After petCD seconds, unless the pet is stopped, it runs forward and DoSkill fires when
		// it reaches the forward point.
		yield return new WaitForSeconds(petCD);
		if(!isStop) {
			isSkilling = true;
			MakePetForward();
			SetMoveEnd(DoSkill);
		}
	}
	public IEnumerator BeginDuration() {
		float curDur = 0;
		// Time counts only while the character is not Dead, so death pauses the skill timer;
		// petDuration 5 needs five living seconds. OnEndSkill then runs and the cycle resets.
		while (curDur < petDuration) {
			if(MarsSingelton<GameInfo>.Instance.role.m_System.ctrlCharacterState != ControlCharacterState.Dead) {
				curDur+=Time.deltaTime;
			}
			yield return null;
		}
		if(OnEndSkill!=null) {
			OnEndSkill();
		}
		Debug.Log(2 + " "+petDuration);
		ResetBaobao();
	}
	

	////////角色动画状态//////////
	public void SetAnimState(BaseAnimState _state) {
		// Idle, Run and Jump act only on a change of state, so repeated calls don't restart the
		// animation. B_Default just resets the record so that the next call replays.
		switch (_state) {
		case BaseAnimState.B_Idle:
			if(animState!=BaseAnimState.B_Idle) {
				animState = BaseAnimState.B_Idle;
				animBase.Idle();
			}
			break;
		case BaseAnimState.B_Run:
			if(animState!=BaseAnimState.B_Run) {
				animBase.Run();
				animState = BaseAnimState.B_Run;
			}
			break;
		case BaseAnimState.B_Jump:
			if(animState!=BaseAnimState.B_Jump) {
				// Entering the jump state sets the upward launch speed once.
				movement.velocity2D.y = JumpOriSpeed;
				animBase.Jump();
				animState = BaseAnimState.B_Jump;
			}
			break;
		case BaseAnimState.B_Default:
			animState = BaseAnimState.B_Default;
			break;
		default:
			break;
		}
	}
	public void SetMoveEnd(MoveEndDelegate _event) {
		OnMoveEnd = null;
		OnMoveEnd += _event;
	}
	public void AddMoveEnd(MoveEndDelegate _event) {
		OnMoveEnd += _event;
	}
	private void JumpForwardHit() {
		// Jumps when ground lies on a short line ahead and upward and the pet is not rising.
		if(Physics2D.Linecast(myTrans.position,myTrans.position+new Vector3(0.5f,0.5f,0),groundLayer)&&movement.velocity2D.y<=0) {
			ForceJump();
		}
	}
	public void ForceJump() {
		// Clearing to B_Default first lets the jump start again even when the pet is already in
		// B_Jump.
		SetAnimState(BaseAnimState.B_Default);
		ExcuteJump();
	}
	private void ExcuteJump() {
		SetAnimState(BaseAnimState.B_Jump);
	}
	public virtual void Grounded(bool _isGrounded) {
		isGrounded = _isGrounded;
		if (isGrounded) {
			movement.velocity2D.y = 0;
			SetAnimState(BaseAnimState.B_Run);
		}else {
                // While airborne, vertical speed drops by Grivaty times Mass per second. A jump
                // starts by itself only if the pet is not already jumping and no ground lies
                // within 10 units below.
                movement.velocity2D.y -= Grivaty * Mass * Time.deltaTime;
			if(animState!=BaseAnimState.B_Jump&&!Physics2D.Linecast(myTrans.position,myTrans.position + groundLineDir * 10,groundLayer)) {
				ExcuteJump();
			}
		}
	}

	public void SetAnimFilpx(bool _isRight) {
		skeletonAnimation.skeleton.FlipX = _isRight;
	}

	public void Stop() {
		isStop = true;
	}
	
	public void Resume() {
		isStop=false;
	}
	
	public virtual void ClearInfos() {
		
	}

}
