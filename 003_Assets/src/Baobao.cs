/*
 * Drives a pet that walks onto the screen, holds a fixed x position, and can step forward or walk
 * off. Each Update copies movement.velocity2D into the Rigidbody2D and then runs the MoveEvent
 * delegate; MoveIn, MoveOut and MoveForward subscribe to it and later unsubscribe themselves, so
 * the current move phase is whichever handlers are attached. SetBaseState turns state changes into
 * AnimationBase calls, and Grounded, fed by a ground sensor, applies gravity and switches between
 * running and jumping. Init runs on every enable and creates movement, so it has to come before
 * Update.
 */
using UnityEngine;

public class Baobao:MarsBehaviour
{
		public delegate void MoveHandler ();
	    public delegate void MoveInOutHandle();
		public delegate void SkillHandler ();
		
		public enum BaseAnimState
		{
				B_Idle,
				B_Run,
				B_Jump,
				B_Default
		}
		
		[HideInInspector]
		public Transform myTrans;
		[HideInInspector]
		public Rigidbody2D myRigidbody;
		[HideInInspector]
		public SkeletonAnimation skeletonAnimation;
		[HideInInspector]
		public SkeletonRenderer skeletonRenderer;
		[HideInInspector]
		public AnimationBase baseAnimation;
		
		public int baobaoID;
		public Transform startPosition;
		public Transform confirmPosition;
		public Transform forwardPosition;
		public Movement movement;
		public Transform baobaoTransform;
		public float Grivaty;
		public float Mass;
		public float jumpOriSpeed;
		public float moveSpeed;
		public LayerMask groundLayer;
	
		protected BaseAnimState baseState;
		protected bool isGrounded;
		protected bool isForward;
		protected int petIndex;
		protected int petlevel;
		protected int CD;
		protected int duration;
		/// <summary>
		/// Set once MoveIn reaches confirmPosition; until then jumps and gravity are skipped.
		/// </summary>
		private bool isInitEnd;
		/// <summary>
		/// True while the pet should hold confirmPosition; AdjustPosition pulls it back only then,
		/// and BaobaoForward requires it.
		/// </summary>
		private bool isConfirmPosition;
		private float forwardTime;

		public MoveHandler MoveEvent;
	    public event SkillHandler OnMoveEnd;
		public MoveInOutHandle OnMoveOut;
		public MoveInOutHandle OnMoveIn;

		private Vector3 raydir = new Vector3 (0, -1, 0);

		#region init
		public virtual void OnEnable ()
		{
				Init ();
		}
	
	
		public void Init ()
		{
				myTrans = transform;
				myRigidbody = rigidbody2D;
				movement = new Movement ();
				skeletonAnimation=baobaoTransform.GetComponent<SkeletonAnimation>();
				skeletonRenderer=baobaoTransform.GetComponent<SkeletonRenderer>();
				baseAnimation =this.GetInterfaceComponent<AnimationBase>();
				baseAnimation.Init(skeletonAnimation);
				
				myTrans.position = startPosition.position;
				// The level lookup uses the ID less 1001, e.g. ID 1003 reads index 2.
				petlevel = DataManager.Instance.GetRolePetLevel (baobaoID - 1001);
				CD = DataManager.Instance.GetPetCD (baobaoID, petlevel);
				duration = DataManager.Instance.GetPetDuration (baobaoID, petlevel);
				// The walk-in is scheduled through C_Invoke with 3, and the flags below mark the
				// pet as not yet in place.
				C_Invoke (MakeBaobaoIn, 3);
				isInitEnd = false;
				isConfirmPosition = false;
				isForward = false;
		}
		#endregion
	
		#region Update
		public virtual void Update ()
		{
				// Velocity is written before the handlers below change movement, so their changes
				// reach the rigidbody on the next frame.
				myRigidbody.velocity = movement.velocity2D;
				UpdateBaseAnim ();
				// AdjustPosition runs before MoveEvent, so a forward move's speed overrides its
				// zero within the same frame.
				AdjustPosition ();
				
				JumpForwardHit ();
				if (MoveEvent != null) {
						MoveEvent ();
				}
				if (Input.GetKeyDown (KeyCode.O)) {
						MakeBaobaoOut ();
				}
		
				if (Input.GetKeyDown (KeyCode.P)) {
						MakeBaobaoIn ();
				}
		}
		#endregion
		
		#region BaseState
		public virtual void ExcuteJump ()
		{
				if (isInitEnd) {
						SetBaseState (BaseAnimState.B_Jump);
				}
		}
	
		public virtual void SetBaseState (BaseAnimState _state)
		{
				switch (_state) {
				case BaseAnimState.B_Idle:
						// Each state triggers its animation only on a change, so repeated calls
						// every frame do not restart clips.
						if (baseState != BaseAnimState.B_Idle) {
								baseAnimation.Idle ();
								baseState = BaseAnimState.B_Idle;
						}
						break;
				case BaseAnimState.B_Run:
						if (baseState != BaseAnimState.B_Run) {
								baseAnimation.Run ();
								baseState = BaseAnimState.B_Run;
						}
						break;
				case BaseAnimState.B_Jump: 
						if (baseState != BaseAnimState.B_Jump) {
								// The upward speed set here is what Grounded(false) then lowers by
								// gravity.
								movement.velocity2D.y = jumpOriSpeed;
								baseAnimation.Jump ();
								baseState = BaseAnimState.B_Jump;
						}
						break;
				case BaseAnimState.B_Default:
						baseState = BaseAnimState.B_Default;
						break;
				}
		}
	
		protected void UpdateBaseAnim ()
		{
				switch (baseState) {
				case BaseAnimState.B_Idle:
						break;
		
				case BaseAnimState.B_Run:
						break;
		
				case BaseAnimState.B_Jump:				
						myRigidbody.velocity = movement.velocity2D;
						break;
				}
		}
		#endregion
		
		#region MakeBaobao
		public void MakeBaobaoIn ()
		{
				MoveEvent +=MoveIn;
				SetBaseState (BaseAnimState.B_Run);
		}

		public void MoveIn ()
		{
				// Walks right at moveSpeed until reaching confirmPosition, then snaps x exactly
				// onto it, because the last step can overshoot, and detaches itself from
				// MoveEvent.
				if (myTrans.position.x < confirmPosition.position.x) {
						movement.velocity2D.x = moveSpeed;
				} 
				else {
					
				  if(OnMoveIn!=null)
					{
							OnMoveIn();
					}
				
						isInitEnd = true;
						isConfirmPosition = true;
						movement.velocity2D.x = 0;
						myTrans.position += new Vector3 (confirmPosition.position.x - myTrans.position.x, 0, 0);
						MoveEvent -=MoveIn;
				}
		}
	
		public void MakeBaobaoOut ()
		{
				isConfirmPosition = false;
				// Removing MoveForward stops it pushing right during the walk-out, and
				// CancelInvoke drops any pending Invoke of BaobaoForward.
				MoveEvent -= MoveForward;
				MoveEvent += MoveOut;
				
				CancelInvoke ("BaobaoForward");
		}

		public void MoveOut ()
		{
				if (myTrans.position.x > startPosition.position.x) {
						movement.velocity2D.x = -moveSpeed;
				} else {
						movement.velocity2D.x = 0;
					  if(OnMoveOut!=null)
						{
							OnMoveOut();
						}
						myTrans.position += new Vector3 (startPosition.position.x - myTrans.position.x, 0, 0);
						MoveEvent -=MoveOut;
				}
		
		}
	
		public void MakeBaobaoforward ()
		{
				BaobaoForward ();
		}
	
		protected void BaobaoForward ()
		{
				// Only a pet holding its position can start the forward move.
				if (isConfirmPosition) {
						MoveEvent += MoveForward;
				}
		}

		void MoveForward ()
		{
				// Runs once: after reaching forwardPosition, isForward stays true until
				// ResetBaobao, and later subscriptions do nothing.
				if (!isForward) {
						if (myTrans.position.x <= forwardPosition.position.x) {
								movement.velocity2D.x = moveSpeed;
						}  else {
						
							if(OnMoveEnd!=null)
							{
									OnMoveEnd();
							}
								movement.velocity2D.x = 0;
								MoveEvent -=MoveForward;
								isForward = true;
						}
				}
		}
		#endregion
	
		#region Forward
		protected void StopConfirmPosition ()
		{
				isConfirmPosition = false;
		}
	
		protected void StartConfirmPosition ()
		{
				isConfirmPosition = true;
		}
	
		protected  bool GetIsConFirmed ()
		{
				return isConfirmPosition;
		}
	
		public virtual void ResetBaobao ()
		{
				isForward = false;
		}
		#endregion
	
		#region Adjust-Hit
		protected void AdjustPosition ()
		{
				if (isConfirmPosition) {
						if (myTrans.position.x < confirmPosition.position.x) {
								// Speed equals the remaining gap, e.g. 0.5 units behind gives 0.5
								// per second, easing off as it nears.
								movement.velocity2D.x = confirmPosition.position.x - myTrans.position.x;
						} else {
								movement.velocity2D.x = 0;
						}
				} 
		}
	
		protected void JumpForwardHit ()
		{
				// Casts half a unit up and to the right; terrain there while not rising forces a
				// jump over it.
				if (Physics2D.Linecast (myTrans.position, myTrans.position + new Vector3 (0.5f, 0.5f, 0), groundLayer) && movement.velocity2D.y <= 0) {
						ForceJump ();

		
				}
		}
	
		public void ForceJump ()
		{
				// Resetting to B_Default first makes the next change count as new even when
				// already jumping or running.
				SetBaseState (BaseAnimState.B_Default);
				ExcuteJump ();
		}

		protected void ForceRun ()
		{
				SetBaseState (BaseAnimState.B_Default);
				SetBaseState (BaseAnimState.B_Run);
		}
		#endregion
	
		#region Ground
		public virtual void Grounded (bool _isGrounded)
		{
				isGrounded = _isGrounded;
				if (isGrounded) {
						movement.velocity2D.y = 0;
						
						SetBaseState (BaseAnimState.B_Run);
						
				} else {
						
						if (isInitEnd) {
								// Gravity builds up in the vertical speed only after the pet is in
								// place.
								movement.velocity2D.y -= Grivaty * Mass * Time.deltaTime; 
						}
						
						// Starts a jump when not already jumping and no ground lies within 10
						// units below.
						if (baseState != BaseAnimState.B_Jump && (!Physics2D.Linecast(myTrans.position,myTrans.position+raydir*10,groundLayer))) {
								ExcuteJump ();
						} 
						
				}

		}
		#endregion
	
		
		public class Movement
		{
				public Vector2 velocity2D;
				public Vector3 velocity3D;
		}

}
