using UnityEngine;

public class CharacterMotor : MarsBehaviour 
{
	/// <summary>
	/// 所骑坐骑的状态
	/// </summary>
	public float mounting;
	
	/// <summary>
	/// 当前是否骑着坐骑
	/// </summary>
	public bool isWithMounting;
	
	/// <summary>
	/// The grivaty with mounting.
	/// 角色骑着坐骑的重力系数
	/// </summary>
	[Range(-10.0f, 0.0f)]
	public float GrivatyWithMounting = -9.8f;
	
	/// <summary>
	/// The mass with mounting.
	/// 角色骑着坐骑的质量
	/// </summary>
	[Range(0.0f, 3.0f)]
	public float MassWithMounting = 1.0f;
	
	/// <summary>
	/// The origin jump with mounting.
	/// 角色骑着坐骑的跳跃力度
	/// </summary>
	[Range(0.0f, 10.0f)]
	public float OriginJumpWithMounting = 10.0f;
	
	/// <summary>
	/// 当前角色所在台阶
	/// </summary>
	public Transform Ground;
	
	/// <summary>
	/// 角色基类
	/// </summary>
	public ObjectSystem character;
	
	[HideInInspector]
	public Vector3 currentPosition;
	
	private float adjustXSpeed = 5;
	
	// 角色是否朝右，设置方向
	private bool m_forward;
	
	// 双跳判定
	private bool isDouble;
	
	// 角色是否处于接触地面状态
	private bool isGrounded;
	
	private float unGrounableTime;
	
	// 停止状态
	private bool isStop;
	
	// 地面检测
	private bool groundTestable;
	
	// 行跑角色的数据
	private CharacterSystem characterSys;
	
	// components
	private Transform myTransform;
	private Rigidbody2D myRigidbody;
	
	// MOTION
	public MotorMovement movement;
	
	// Jumping
	public bool isJump;
	
	// Dead
	private float currentDeadBackSpeed;
	private bool isBroadCastDead;
	
	// 角色扮演类型判定
	private int mountingIndex;
	
	/// <summary>
	/// Start this instance.
	/// 角色行为初始化
	/// </summary>
	public void myStart()
	{
		character = GetComponent<CharacterSystem>();
		characterSys = character as CharacterSystem;
		myTransform = transform;
		myRigidbody = rigidbody2D;
		isWithMounting = false;
		isGrounded = true;
		groundTestable = true;
		isStop = false;
		
		unGrounableTime = 0;
		
		movement.velocity = Vector2.zero;
	}
	
	/// <summary>
	/// 角色运动何站立行为
	/// </summary>
	public void myUpdate()
	{
		if (isStop) {
			return;
		}
		
		UpdateMove();
		
		if(unGrounableTime > 0)
		{
			unGrounableTime -= Time.deltaTime;
		}
		
	}

	public void myFixedUpdate()
	{
		if (isStop || !groundTestable) {
			return;
		}
		character.characterGrounded.IsGroundTest();
	}
	
	/// <summary>
	/// 设置角色运动
	/// </summary>
	void UpdateMove(){
		movement.velocity = ApplyGrivatyAndJumping(movement.velocity);
		
		// Apply velocity
		
		AdjustPosition();
		
		myRigidbody.velocity = movement.velocity;
		
	}
	
	/// <summary>
	/// 设置角色方向
	/// </summary>
	/// <param name="dir">If set to <c>true</c> forward.</param>
	public void SetDirection(bool dir){
		m_forward = dir;
	}
	
	public Vector2 ApplyGrivatyAndJumping(Vector2 velocity){
		// 是否在地面上
		if (isGrounded) {
			// While grounded, y is set to a single frame's worth of gravity rather than
			// accumulated, which keeps the body pressed onto the ground.
			velocity.y = movement.Mass * movement.Grivaty * Time.deltaTime;
		}
		else {
			velocity.y += movement.Mass * movement.Grivaty * Time.deltaTime;
			// maxFallDownSpeed is the negative lower bound; Max keeps the fall speed from going
			// past it.
			velocity.y = Mathf.Max(velocity.y, movement.maxFallDownSpeed);
		}
		return velocity;
	}
	
	public void AdjustPosition()
	{
		if (myRigidbody.position.x != currentPosition.x) {
			// With t = 1 the Lerp returns the target exactly, so x velocity becomes the full gap
			// to currentPosition.x in one step.
			movement.velocity.x = Mathf.Lerp(movement.velocity.x, currentPosition.x - myRigidbody.position.x, 1);
		}
		
		
		
		if (characterSys.GetIsMirrored()) {
			if (myTransform.parent != null) {
				// Mirrored characters are placed at z = -3.2 and normal ones at 3.2, with the
				// parent moved as well. These are written only when they differ, which avoids
				// redundant transform writes.
				if(myTransform.parent.position.z != -3.2f)
				{
					CTransform.SetZ(myTransform.parent, -3.2f);
				}
			}
			
			if (myTransform.position.z != -3.2f) {
				CTransform.SetZ(myTransform,  -3.2f);
			}
		}
		
		else {
			if (myTransform.parent != null) {
				if(myTransform.parent.position.z != 3.2f)
				{
					CTransform.SetZ(myTransform.parent, 3.2f);
				}
			}
			
			if (myTransform.position.z != 3.2f) {
				CTransform.SetZ(myTransform,  3.2f);
			}
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is grounded.
	/// </summary>
	/// <returns><c>true</c> if this instance is grounded; otherwise, <c>false</c>.</returns>
	/// 
	public bool GetIsGrounded()
	{
		return isGrounded;
	}
	
	/// <summary>
	/// Sets the is grounded.
	/// 设置是否在地面上
	/// </summary>
	/// <param name="_isGrounded">If set to <c>true</c> _is grounded.</param>
	public void SetIsGrounded(bool _isGrounded, Transform ground)
	{
		if (!_isGrounded) {
			isGrounded = _isGrounded;
		}
		else if (movement.velocity.y < 0 && unGrounableTime <= 0){
			isGrounded = _isGrounded;
			character.Grounded();
			
			// The landing effect plays only for falls at least as fast as the take-off speed; for
			// example, with jumpOriSpeed 10, landing at -12 triggers it and landing at -5 does
			// not.
			if (ground != null && movement.velocity.y <= -movement.jumpOriSpeed) {
				// 地面或者交通工具，从起跳到落地相差的距离大于4是起跳动画特效(特效为地面落地特效)
				character.characterEffect.LandGround(myTransform.position+ new Vector3(0.2f, 0, 0), ground);
				Ground = ground;
			}
			
			movement.velocity.y = 0;
		}
	}
	
	/// <summary>
	/// Sets the jump.
	/// 设置跳跃状态
	/// </summary>
	/// <param name="_isJump">If set to <c>true</c> _is jump.</param>
	public void SetJump(bool _isJump)
	{
		isJump = _isJump;
		// After setting the jump flag, grounding is blocked for 0.2 s so that the contact still
		// present at take-off does not land the character again.
		unGrounableTime = 0.2f;
	}
	
	/// <summary>
	/// Jump this instance.
	/// 跳动
	/// </summary>
	public void Jump()
	{
		if (isGrounded) {
			SetIsGrounded(false, null);
		}
		
		if (isJump) {
			if (!isWithMounting) {
				movement.velocity.y = movement.jumpOriSpeed;
			}
			else {
				// While mounted, a normal jump uses doubleJumpSpeed as its launch speed.
				movement.velocity.y = movement.doubleJumpSpeed;
			}
			
			SetJump(false);
		}
	}
	
	/// <summary>
	/// Sets the double.
	/// 设置二段跳状态
	/// </summary>
	/// <param name="_isDouble">If set to <c>true</c> _is double.</param>
	public void SetDouble(bool _isDouble)
	{
		// Double jump is never armed while mounted.
		if(!isWithMounting) {
			isDouble = _isDouble;
		}
	}
	
	/// <summary>
	/// Doubles the jump.
	/// 设置二段跳跃速度
	/// </summary>
	public void DoubleJump()
	{
		if (isGrounded) {
			SetIsGrounded(false, null);
		}
		
		if (isDouble) {
			movement.velocity.y = movement.doubleJumpSpeed;
			
			SetDouble(false);
		}
	}
	
	/// <summary>
	/// Gets the horizontal speed.
	/// 获取水平速度
	/// </summary>
	/// <returns>The horizontal speed.</returns>
	public float GetHorizontalSpeed()
	{
		return movement.velocity.y;
	}
	
	/// <summary>
	/// 设置角色死亡状态
	/// </summary>
	public void SetDead()
	{
		movement.velocity.y = movement.deadUpSpeed;
		
		if (isGrounded) {
			SetIsGrounded(false, null);
		}
		
		// The backward drift is set only when GetDirection is true. Otherwise currentDeadBackSpeed
		// keeps its previous value, which starts at 0.
		if(character.GetDirection())
		{
			currentDeadBackSpeed = -movement.deadBackSpeed;
		}
	}
	
	/// <summary>
	/// 角色死亡下落，设置水平后退速度
	/// </summary>
	public void Dead()
	{
		if(!isGrounded)
		{
			// This adds on every call while airborne, so backward speed builds up each frame until
			// the character lands.
			movement.velocity += new Vector2(currentDeadBackSpeed, 0);
		}
		else if(!isBroadCastDead)
		{
			isBroadCastDead = true;
		}
	}
	
	/// <summary>
	/// 角色骑着坐骑(角色行为的大改变; 物理属性的大改变)
	/// </summary>
	public void RideOnMounting(int _mountingIndex)
	{
		mountingIndex = _mountingIndex;
		// Only mount index 1 halts the motor and turns off the circle collider; OffMounting
		// reverses this only for the same index.
		if(mountingIndex == 1)
		{
			// 停止走，停止播画面
			Stop();
			this.GetInterfaceComponent<CircleCollider2D>().enabled = false;
		}
		isWithMounting = true;
	}
	
	/// <summary>
	/// 角色不骑坐骑
	/// </summary>
	public void OffMounting()
	{
		if(mountingIndex == 1)
		{
			// 继续走，继续播画面
			Resume();
			this.GetInterfaceComponent<CircleCollider2D>().enabled = true;
		}
		isWithMounting = false;
	}
	
	public void FlowerJump(float speed)
	{
		// 是否在地面上
		if (isGrounded) {
			SetIsGrounded(false, null);
		}
		movement.velocity.y = speed;
	}
	
	/// <summary>
	/// 停止
	/// </summary>
	public void Stop()
	{
		isStop = true;
		// Stop zeroes the rigidbody velocity but keeps movement.velocity, so motion picks up again
		// from it after Resume.
		myRigidbody.velocity = Vector3.zero;
	}
	
	/// <summary>
	/// 继续
	/// </summary>
	public void Resume()
	{
		isStop = false;
	}
	
	public void StopGroundTest()
	{
		groundTestable = false;
	}
	
	public void ResumeGroundTest()
	{
		groundTestable = true;
	}
	
	[System.Serializable]
	public class MotorMovement
	{
		/// <summary>
		/// The velocity.
		/// 角色速度
		/// </summary>
		public Vector2 velocity;
		
		/// <summary>
		/// The grivaty.
		/// 重力系数
		/// </summary>
		public float Grivaty;
		
		public float maxFallDownSpeed;
		
		/// <summary>
		/// The mass.
		/// 质量
		/// </summary>
		public float Mass;
		
		/// <summary>
		/// The jump.
		/// 跳跃
		/// </summary>
		public float jumpOriSpeed;
		
		/// <summary>
		/// The double jump.
		/// 双跳
		/// </summary>
		public float doubleJumpSpeed;
		
		/// <summary>
		/// The dead speed.
		/// 死亡垂直方向速度
		/// </summary>
		public float deadUpSpeed;
		
		/// <summary>
		/// The dead back speed.
		/// 死亡退后速度
		/// </summary>
		public float deadBackSpeed;
	}
}
