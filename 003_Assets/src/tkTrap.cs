/*
 * Trap spawned by TrapSpawnManager. Init builds a body collider and an attack collider around
 * ColliderCenter, either rectangular or circular, and starts the idle or move animation. Once the
 * trap is left of x 11.36, FixedUpdate creates its TrapBehaviour patrol, which Update then
 * advances, and tests both colliders against the player character. A body hit reports the trap to
 * the character system, or, for Mirror traps, sets the mirror state. An attack-range hit plays the
 * attack animation and sound once.
 */
using UnityEngine;


public class tkTrap : MarsBehaviour {
	
	
	public bool isAttackTrap;
	public Transform ColliderCenter;
	/// <summary>
	/// Selects which size fields Init uses: the rect fields for Squire and the radii for Circle.
	/// </summary>
	public ColliderType colliderType;
	public TrapBehaviour.TrapType trapType;
	[Tooltip("初始旋转角度 z轴")]
	public float patrolOriAngle;
	public int patrolType;

	public float circleRadius;
	public float rectWidth;
	public float rectHeight;
	
	public float attackRadius;
	public float attackRectWidth;
	public float attackRectHeight;
	
	public Transform wayObject;
	
	public AnimationType01 idle;
	public AnimationType01 move;
	public AnimationType01 attack;
	
	
	public GameObject fx_mirror;
	
	
	[System.Serializable]
	public class AnimationType01
	{
		public string animationName;
		public float animTimeScale;
		public AudioClip audio;
	}
	
	/// <summary>
	/// TrapSpawnManager overwrites these when it is edited. A patrolSpeed of 0 or less makes Init
	/// pick the idle animation over move.
	/// </summary>
	public float patrolDistance = 5.0f;
	public float patrolSpeed = 2.0f;
	
	
	private Transform myTransform;
	private ObjectSystem system;
	private float delay;
	private SkeletonAnimation anim;
	public TrapSpawnManager parentManager{get;set;}
	private MapCollider m_Collider;
	private MapCollider attack_Collider;
	private TrapBehaviour trap_patrol;
	
	
	private Vector2 leftLower;
	private Vector2 leftUp;
	private Vector2 rightLower;
	private Vector2 rightUp;
	private Vector2 AttackLeftLower;
	private Vector2 AttackLeftUp;
	private Vector2 AttackRightLower;
	private Vector2 AttackRightUp;
	
	private bool isCollided;
	private bool isAttack;
	private bool isInit;
	
	
	
	// 音效
	AudioClip sfx_trap;
	
	
	

	void OnEnable () {
		myTransform = this.transform;
		// Reset on every enable so a trap taken from the pool again can collide and attack again.
		isAttack = false;
		isCollided = false;
		isInit = false;
		
		
		if(fx_mirror != null)
		{
			fx_mirror.SetActive(false);
		}
		
		// Only Mirror and Throns traps load a sound; other types leave sfx_trap unchanged.
		if(trapType == TrapBehaviour.TrapType.Mirror)
		{
			sfx_trap = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxTrap/Trap_Mirror");
		}
		if(trapType == TrapBehaviour.TrapType.Throns)
		{
			sfx_trap = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxTrap/Trap_Thron");
		}
		
		
	}
	
	public void Init()
	{
		if(MarsSingelton<GameInfo>.Instance.role != null)
		{
			system = MarsSingelton<GameInfo>.Instance.role.m_System;
		}
		this.anim = this.GetComponent<SkeletonAnimation>();
		anim.skeleton.SetToSetupPose();
		delay = Random.Range(0, 100) / 100.0f;
		
		// Colliders are built only if the character exists; FixedUpdate skips all checks while
		// m_Collider is null.
		switch(colliderType)
		{
		case ColliderType.Squire:
			if(MarsSingelton<GameInfo>.Instance.role.m_Character != null)
			{
				// Both colliders share ColliderCenter and the character's collider and differ only
				// in size.
				m_Collider = new MapCollider(rectWidth, rectHeight, ColliderCenter, MarsSingelton<GameInfo>.Instance.role.m_Character, system.characterCollider);
				attack_Collider = new MapCollider(attackRectWidth, attackRectHeight, ColliderCenter, MarsSingelton<GameInfo>.Instance.role.m_Character, system.characterCollider);
			}
			break;
		case ColliderType.Circle:
			if(MarsSingelton<GameInfo>.Instance.role.m_Character != null)
			{
				m_Collider = new MapCollider(circleRadius, ColliderCenter, MarsSingelton<GameInfo>.Instance.role.m_Character, system.characterCollider);
				attack_Collider = new MapCollider(attackRadius, ColliderCenter, MarsSingelton<GameInfo>.Instance.role.m_Character, system.characterCollider);
			}
			break;
		}
		// Empty animation names skip the call and leave the setup pose in place.
		if(patrolSpeed <= 0)
		{
			if(idle.animationName != string.Empty)
			{
				anim.state.SetAnimation(0, idle.animationName, true);
			}
		}else{
			if(move.animationName != string.Empty)
			{
				anim.state.SetAnimation(0, move.animationName, true);
			}
		}
		
		
		
	}
	void FixedUpdate () {
		// The patrol is created once, on the first FixedUpdate with the trap left of x 11.36, with
		// the parent as its reference.
		if(myTransform.position.x < 11.36f && !isInit)
		{
			trap_patrol = new TrapBehaviour(myTransform, trapType, patrolDistance, patrolSpeed, patrolOriAngle, patrolType, myTransform.parent);
			isInit = true;
		}
		// After the first body hit, isCollided stops every later check, including attack checks.
		if(!isCollided && m_Collider != null)
		{
			// Colliders update only while the center is left of 11.36, but their last type is
			// still read below.
			if(ColliderCenter.position.x < 11.36f)
			{
				m_Collider.myFixedUpdate();
				
				if(isAttackTrap)
				{
					// A Mirror trap stops checking attack range while the character is already
					// mirrored.
					if(trapType == TrapBehaviour.TrapType.Mirror)
					{
						if(!MarsSingelton<GameInfo>.Instance.role.m_System.GetIsMirrored())
						{
							attack_Collider.myFixedUpdate();
						}
					}else
					{
						attack_Collider.myFixedUpdate();
					}
				}
			}
			if(m_Collider.type == MapCollider.ColliderType.Collided)
			{
				if(trapType != TrapBehaviour.TrapType.Mirror)
				{
					system.ColliderTrap(myTransform);
					
				}else
				{
					fx_mirror.SetActive(false);
					MarsSingelton<GameInfo>.Instance.role.m_System.SetMirror();
				}
				isCollided = true;
				
			}
			// isAttack makes the attack play only once per enable.
			if(!isAttack && isAttackTrap && attack_Collider.type == MapCollider.ColliderType.Collided)
			{
				if(trapType == TrapBehaviour.TrapType.Mirror && fx_mirror != null)
				{
					fx_mirror.SetActive(true);
				}
				
				
				if(attack.animationName != string.Empty)
				{
					// The attack plays once, then move is queued to loop right after it. The sound
					// plays only when an attack animation is named.
					anim.state.SetAnimation(0, attack.animationName, false);
					if(sfx_trap != null)
					{
						MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_trap);
					}
					if(move.animationName != string.Empty)
					{
						anim.state.AddAnimation(0, move.animationName, true, 0.0f);
					}
				}
				isAttack = true;
			}
		}
		
		
	}
	void Update()
	{
		// trap_patrol exists only after FixedUpdate has set isInit.
		if(isInit)
		{
			trap_patrol.myUpdate();
		}
	}
	
	
	/// <summary>
	/// Corners are axis-aligned around ColliderCenter and ignore rotation. For example, center
	/// (2,1) with width 4 and height 2 gives leftLower (0,0) and rightUp (4,2).
	/// </summary>
	private void SetPoints()
	{
		if(ColliderCenter != null)
		{
			leftLower = new Vector2(ColliderCenter.position.x - rectWidth * 0.5f, ColliderCenter.position.y - rectHeight * 0.5f);
			
			leftUp = new Vector2(ColliderCenter.position.x - rectWidth * 0.5f, ColliderCenter.position.y + rectHeight * 0.5f);
			
			rightLower = new Vector2(ColliderCenter.position.x + rectWidth * 0.5f, ColliderCenter.position.y - rectHeight * 0.5f);
			
			rightUp = new Vector2(ColliderCenter.position.x + rectWidth * 0.5f, ColliderCenter.position.y + rectHeight * 0.5f);
			
			AttackLeftLower = new Vector2(ColliderCenter.position.x - attackRectWidth * 0.5f, ColliderCenter.position.y - attackRectHeight * 0.5f);
			
			AttackLeftUp = new Vector2(ColliderCenter.position.x - attackRectWidth * 0.5f, ColliderCenter.position.y + attackRectHeight * 0.5f);
			
			AttackRightLower = new Vector2(ColliderCenter.position.x + attackRectWidth * 0.5f, ColliderCenter.position.y - attackRectHeight * 0.5f);
			
			AttackRightUp = new Vector2(ColliderCenter.position.x + attackRectWidth * 0.5f, ColliderCenter.position.y + attackRectHeight * 0.5f);
		}
	}
	
	
	/// <summary>
	/// For Squire, draws the body box in green and the attack box in yellow; for Circle, draws only
	/// the body radius.
	/// </summary>
	void OnDrawGizmos()
	{
		switch(colliderType)
		{
		case ColliderType.Squire:
			
			SetPoints();
			
			Gizmos.color = Color.green;
			
			Gizmos.DrawLine(leftLower, rightLower);
			Gizmos.DrawLine(leftLower, leftUp);
			Gizmos.DrawLine(rightUp, rightLower);
			Gizmos.DrawLine(rightUp, leftUp);
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(AttackLeftLower, AttackRightLower);
			Gizmos.DrawLine(AttackLeftLower, AttackLeftUp);
			Gizmos.DrawLine(AttackRightUp, AttackRightLower);
			Gizmos.DrawLine(AttackRightUp, AttackLeftUp);
			break;
		case ColliderType.Circle:
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(ColliderCenter.position, circleRadius);
			break;
		}
	}
	
	public enum ColliderType
	{
		Squire,
		Circle
	}
	
}
