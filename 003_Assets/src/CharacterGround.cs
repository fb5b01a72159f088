using UnityEngine;

/// <summary>
/// Character ground.
/// 角色是否站立在地面上的地方
/// </summary>
public class CharacterGround : MarsBehaviour
{
	/// <summary>
	/// The ground mask.
	/// </summary>
	public LayerMask groundMask;

	public float castOffset;
	
	public float groundOffset;

	/// <summary>
	/// 角色父类
	/// </summary>
	[HideInInspector]
	public CharacterSystem character;
	
	/// <summary>
	/// 角色判断是否接触地面的点
	/// </summary>
	public Transform CheckPoint;

	/// <summary>
	/// 角色是否接触地面
	/// </summary>
	public LayerMask whatIsGround;
	
	/// <summary>
	/// 判定角色是否接触地面的范围规则
	/// </summary>
	public float groundRaius;
	
	/// <summary>
	/// 角色接触的地面对象
	/// </summary>
	private Transform GroundTransform;
	
	/// <summary>
	/// 角色接触的台阶对象
	/// </summary>
	private Transform groundedStep;
	
	/// <summary>
	/// 角色接触的夜灯对象
	/// </summary>
	private Transform groundedLight;
	
	[Tooltip("The 2D")]
	public float castDistance = 5.0f;
	
	/// <summary>
	/// 调整角色到地面上的幅度
	/// </summary>
	public float adjustSpeed = 5;
	
	// The ray's origin position
	private Vector3 rayOrigin;
	
	/// <summary>
	/// 射线区域
	/// </summary>
	public float castWidth = 0.5f;
	
	/// <summary>
	/// 射线方向
	/// </summary>
	private Vector3 rayDir = new Vector3(0f, -1f, 0f);
	
	// Raycast hits
	private RaycastHit hitLeft;
	
	// Raycast valid hit
	private bool validHitLeft;
	
	private float hitY;
	private float lastHitY;
	
	// components
	private Transform myTransform;
	
	private Rigidbody2D myRigidbody;
	
	private Collider2D groundCollider;
	
	/// <summary>
	/// Start this instance.
	/// 初始化信息
	/// </summary>
	public void myStart()
	{
		character = GetComponent<CharacterSystem>();
		myTransform = transform;
		myRigidbody = rigidbody2D;
		// Layers 8 and 11 ignore each other while moving upward, so the character can jump up
		// through platforms and collide with them again when falling.
		Physics2D.IgnoreLayerCollision(8, 11, (myRigidbody.velocity.y > 0));
	}
	
	/// <summary>
	/// amount of the time calls once.
	/// </summary>
	public void IsGroundTest()
	{
		if (character == null) {
			return;
		}
		Physics2D.IgnoreLayerCollision(8, 11, (myRigidbody.velocity.y > 0));
		groundCollider = null;
		groundCollider = Physics2D.OverlapCircle(CheckPoint.position, groundRaius, whatIsGround);
		if (groundCollider) {
			// Lights are counted as landed on only while falling or at rest, not while rising
			// through them.
			if (myRigidbody.velocity.y <= 0)
			{
				if(groundCollider.transform.CompareTag("Light"))
				{
					GroundedLight(groundCollider.transform);
				}
				
				// A light is recognised either by the tag on the hit collider itself or by the tag
				// on its direct parent.
				if (groundCollider.transform.parent != null && groundCollider.transform.parent.CompareTag("Light"))
				{
					GroundedLight(groundCollider.transform.parent);
				}
			}
		}
		
		else {
			character.motor.SetIsGrounded(false, null);
		}
	}
	
	/// <summary>
	/// 调整角色到地面上
	/// </summary>
	public void myUpdate(){
		// Snapping to the ground runs only while the character is not moving upward, which keeps
		// jumps from being pulled back down.
		if (myRigidbody.velocity.y <= 0) {
			// If the transform is null (object is killed), find it!
			if(myTransform == null)
			{
				myTransform = transform;
			}
			
			// The starting point of the ray is in the middle of the box and the direction is down!
			rayOrigin = myTransform.position + new Vector3(castOffset, castDistance, 0);
			
			hitY = float.MinValue;
			
			validHitLeft = false;
			
			// Perform the raycast
			validHitLeft = Physics.Raycast(rayOrigin, rayDir, out hitLeft, castDistance + groundOffset);
			
			// Adjust y coordinate
			if(validHitLeft)
			{
				hitY = hitLeft.point.y + groundOffset;
				
				if(!Application.isPlaying)
				{
					hitY = hitLeft.point.y + groundOffset;
				}
				else
				{
					hitY = Mathf.MoveTowards(lastHitY, hitY, adjustSpeed * Time.deltaTime);
					
					// This reads hitLeft.transform.parent without a null check, so any ground that
					// is hit must have a parent.
					if (hitLeft.transform.parent.CompareTag("Step"))
					{
						GroundedStep(hitLeft.transform.parent);
					}
					
					if(hitLeft.transform.parent.CompareTag("Light"))
					{
						GroundedLight(hitLeft.transform.parent);
					}
					
					GroundTransform = hitLeft.transform;
					
				}
				
			}
			else {
				
				LeaveStep();

				// Leaving the ground also ends any step landing and clears the grounded flag in
				// the same frame.
				hitY = Mathf.MoveTowards(lastHitY, myTransform.position.y, adjustSpeed * Time.deltaTime);
				character.motor.SetIsGrounded(false, null);
				
				GroundTransform = null;
			}
			
			lastHitY = hitY;
		}
	}
	
	void OnCollisionEnter2D(Collision2D other)
	{
		character.motor.SetIsGrounded(true, other.transform);
	}
	
	/// <summary>
	/// 角色到某个台阶上
	/// </summary>
	/// <param name="_hit"></param>
	public void GroundedStep(Transform _hit)
	{
		// BeginLanding is fired only when the step changes, never again for every frame spent on
		// the same step.
		if (groundedStep != _hit) {
			groundedStep = _hit;
			// GetHorizontalSpeed returns velocity.y, so the step actually receives the vertical
			// speed at the moment of landing.
			groundedStep.GetComponent<StepBehaviour>().BeginLanding(character.motor.GetHorizontalSpeed(), 1f);
		}
	}

	public void LeaveStep()
	{
		if (groundedStep != null) {
			groundedStep.GetComponent<StepBehaviour>().EndLanding();
			groundedStep = null;
		}
	}
	
	/// <summary>
	/// 角色到某个夜灯上
	/// </summary>
	/// <param name="_hit"></param>
	public void GroundedLight(Transform _hit)
	{
		// Each light gets BeginLanding once per change of light. Nothing resets groundedLight
		// here, so landing on the same light again does not fire a second time.
		if (groundedLight != _hit) {
			groundedLight = _hit;
			groundedLight.GetComponent<LightBehaviour>().BeginLanding();
		}
	}
	
	void OnDrawGizmos(){
		Gizmos.color= Color.red;
		Gizmos.DrawWireSphere(CheckPoint.position, groundRaius);
	}
}
