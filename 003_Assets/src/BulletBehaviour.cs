/*
 * Moves a projectile each frame along a straight or arced path and resolves its hits, with
 * behaviour split by who fired it. OnEnable resets the per-shot state. For player shots it takes a
 * left or right direction from the player role's facing; for enemy and Duyan shots it takes it
 * from which side of the bullet the player character stands. Update advances the path until a hit,
 * and FixedUpdate tests enemy and Duyan shots against the character by distance, while player
 * shots learn of enemy hits through trigger contacts. Every ending goes through DestroyBullet,
 * which the m_isDestroy flag limits to one run per activation.
 */
using UnityEngine;
using Spine;
public class BulletBehaviour : MarsBehaviour
{
	public enum BulletTrajectory
	{
		TrajectoryStraight,
		TrajectoryParabola,
		TrjectoryTargetStraight,
	}
	
	public enum BulletParent
	{
		Character,
		Enemy,
		Duyan,
	}
	
	/// <summary>
	/// Index into MusicPath.SFX_GUN_HITS that picks the hit sound for player shots; it must lie
	/// within that array.
	/// </summary>
	public int bulletIndex;
	public BulletTrajectory m_Trajectory;
	public BulletParent m_Parent;
	public int m_Power;
	public GameObject fxHit;
	
	[Header("Staright")]
	public float m_speed;
	
	/// <summary>
	/// Travel length after which a straight bullet is removed; m_curDistance grows toward it by
	/// m_speed per second.
	/// </summary>
	public float m_totalDistance;
	
	[Header("Parabola")]
	public float m_gravity;
	public float m_xspeed;
	public float m_yspeed;
	public float m_selfXRotateSpeed;
	public bool isSelfRotate = false;
	
	[Header("Animations")]
	public SkeletonAnimation m_start;
	public SkeletonAnimation m_flying;
	public SkeletonAnimation m_hit;
	public string startAnimName;
	public string flyingAnimName;
	public string hitAnimName;

	/// <summary>
	/// Radius used both for the distance hit test against the character and for the editor gizmo.
	/// </summary>
	public float m_colliderDistance;
	public bool m_isDestroyWhenHit;
	
	/// <summary>
	/// Number of non-bullet collisions the bullet bounces off before the next one destroys it;
	/// copied into currentGroundedCount on every enable.
	/// </summary>
	public int groundedColliderCount;
	public LayerMask groundedIgnoreLayer;
	
	Transform m_parentTransform;
	private Transform myTransform;
	Vector3 m_dir;
	float m_curXSpeed;
	float m_curYSpeed;
	float m_curDistance;
	float m_curDir;
	bool m_isHit;
	
	int currentGroundedCount;
	
	private bool m_isDestroy = false;
	
	private AudioClip sound_hit;
	
	private Transform hitedObj;
	
	void OnEnable()
	{
		myTransform 		= transform;
		
		m_isHit 			= false;
		m_isDestroy 		= false;
		// Resetting here gives each activation the full bounce count and clears the hit and
		// destroy flags.
		currentGroundedCount= groundedColliderCount;
		gameObject.layer 	= 14;	// bullet
		switch (m_Parent)
		{
			case BulletParent.Character:
				if (GameInfo.Instance.role != null)
				{
					m_dir = GameInfo.Instance.role.m_System.GetDirection() ? Vector3.left : Vector3.right;
				}
				else
				{
					m_dir = Vector3.right;
				}

				m_curXSpeed = m_xspeed;
				m_curYSpeed = m_yspeed;
				m_curDistance = 0;
				// The clip is loaded once and kept for later enables.
				if (sound_hit == null)
				{
					sound_hit = AudioManager.Instance.LoadMusic(MusicPath.SFX_GUN_HITS[bulletIndex]);
				}
				break;
			case BulletParent.Enemy:
				m_curXSpeed = m_xspeed;
				m_curYSpeed = m_yspeed;
				m_curDistance = 0;
				// Enemy shots head toward the player character: left when the character is left of
				// the bullet, otherwise right. Unlike the Character case, this needs
				// GameInfo.Instance.role to be non-null.
				m_dir = GameInfo.Instance.role.m_Character.position.x < myTransform.position.x ? Vector3.left : Vector3.right;
				if (m_Trajectory == BulletTrajectory.TrajectoryParabola)
				{
					if (m_dir.x > 0)
					{
						m_dir = Vector3.right;
					}
					else
					{
						m_dir = Vector3.left;
					}
				}
				break;
			case BulletParent.Duyan:
				m_curXSpeed = m_xspeed;
				m_curYSpeed = m_yspeed;
				m_curDistance = 0;
				m_dir = GameInfo.Instance.role.m_Character.position.x < myTransform.position.x ? Vector3.left : Vector3.right;
				if (sound_hit == null)
				{
					sound_hit = AudioManager.Instance.LoadMusic("Sfx/SfxBoss/Boss_Duyan_AttackHit");
				}
				if (m_Trajectory == BulletTrajectory.TrajectoryParabola)
				{
					if (m_dir.x > 0)
					{
						m_dir = Vector3.right;
					}
					else
					{
						m_dir = Vector3.left;
					}
				}
				break;
		}
	}

	void Update ()
	{
		if (!m_isHit)
		{
			switch (m_Trajectory)
			{
				case BulletTrajectory.TrajectoryParabola:
					Parabola();
					break;
				case BulletTrajectory.TrajectoryStraight:
					Straight();
					break;
				case BulletTrajectory.TrjectoryTargetStraight:
					break;
			}
		}
	}
	
	void FixedUpdate()
	{
		if (!m_isHit)
		{
			ColliderUpdate();		
		}
	}

	void  OnCollisionEnter2D (Collision2D collision)
	{
		if (!collision.gameObject.layer.Equals(14))		// not bullet
		{
			AudioManager.Instance.PlayObjSfx(sound_hit);
				if (currentGroundedCount == 0)
				{
					DestroyBullet();
				}
				else
				{
					// Each bounce flips the vertical speed and halves it, so falling at -6 leaves
					// at 3. With groundedColliderCount 2, the third collision destroys the bullet.
					m_curYSpeed = -m_curYSpeed/2;
					currentGroundedCount--;
				}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		// Only player shots react to triggers; enemy and Duyan shots are tested by distance in
		// ColliderUpdate.
		if (m_Parent.Equals(BulletParent.Character))
		{
			AudioManager.Instance.PlayObjSfx(sound_hit);
			hitedObj = other.transform;
			m_isHit = true;
			if (m_isDestroyWhenHit)
			{
				DestroyBullet();
			}
			else
			{
				if (m_hit != null)
				{
					m_hit.state.SetAnimation(0, hitAnimName, false);
					// Keeps the bullet until the one-shot hit animation completes, and
					// DestroyAfterAnim then removes it; m_isHit already stops Update from moving
					// it in the meantime.
					m_hit.state.GetCurrent(0).Complete += new Spine.AnimationState.CompleteDelegate(DestroyAfterAnim);
				}
			}
		    GameCenter.Instance.AttackToEnemy(hitedObj);
		}
	}
	
	
	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, m_colliderDistance);
	}
	
	
	/// <summary>
	/// Returns 0 when there is no role or system or when m_MoveDir equals 2; in every other case it
	/// returns the second entry of Contant.LayerSpeed.
	/// </summary>
	private float GetCharacterSpeed()
	{
		if (GameInfo.Instance.role == null) return 0;
		if (GameInfo.Instance.role.m_System == null) return 0;
		if (GameInfo.Instance.role.m_System.m_MoveDir != 2)
		{
			return Contant.LayerSpeed[1];
		}
		else
		{
			return 0;
		}
	}
	// Check xem đan đã chạm vào nhân vật chưa
	private void ColliderUpdate()
	{
		switch (m_Parent)
		{
			case BulletParent.Character:
				break;
			case BulletParent.Enemy:
				// The target point is the character position shifted by its collider's adjust
				// offset. m_isHit is set first so that FixedUpdate stops testing.
				if (Vector3.Distance(myTransform.position, GameInfo.Instance.role.m_Character.position + GameInfo.Instance.role.m_System.characterCollider.adjust) < m_colliderDistance)
				{
					m_isHit = true;
					DestroyBullet();
					GameCenter.Instance.AttackToCharacter(m_Power, 0);
				}
				break;
			case BulletParent.Duyan:
				if (Vector3.Distance(myTransform.position, GameInfo.Instance.role.m_Character.position + GameInfo.Instance.role.m_System.characterCollider.adjust) < m_colliderDistance)
				{
					m_isHit = true;
					AudioManager.Instance.PlayObjSfx(sound_hit);
					DestroyBullet();
					GameCenter.Instance.AttackToCharacter(m_Power, 0);
				}
				break;
		}
	}
	
	/// <summary>
	/// Matches Spine's CompleteDelegate signature; the arguments are ignored.
	/// </summary>
	private void DestroyAfterAnim(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		DestroyBullet();
	}
	
	#region Trajectory
	// duong dan parabol
	private void Parabola()
	{
		myTransform.localPosition += m_dir * m_curXSpeed * Time.deltaTime;
		myTransform.localPosition += Vector3.up * m_curYSpeed * Time.deltaTime;
		if (!isSelfRotate)
		{
			// Atan2 of vertical speed over signed horizontal speed gives the flight angle, turned
			// into degrees so the sprite points along its path; y speed 5 and x speed 5 moving
			// right give 45 degrees.
			m_curDir = Mathf.Atan2(m_curYSpeed, m_curXSpeed * m_dir.x);
			m_curDir = m_curDir/Mathf.PI * 180;
			myTransform.rotation = Quaternion.Euler(0, 0, m_curDir);
		}
		else
		{
			myTransform.Rotate(0, 0, - m_dir.x * m_selfXRotateSpeed * Time.deltaTime);
		}
		
		// Gravity is applied after moving, so this frame's displacement uses the speed from the
		// start of the frame.
		m_curYSpeed -= m_gravity * Time.deltaTime;
		// Falling below world y 0 ends the shot.
		if (myTransform.position.y < 0)
		{
			DestroyBullet();
		}
	}

	// Duong dan thang
	private void Straight()
	{
		myTransform.localPosition += m_dir * m_speed * Time.deltaTime;
		m_curDistance += m_speed * Time.deltaTime;
		if (myTransform.position.x > 11.36f
		    || m_curDistance >= m_totalDistance)
		{
			DestroyBullet();
		}
	}
	#endregion
	
	// delete
	private void DestroyBullet()
	{
		if (!m_isDestroy)
		{
			// show fx
			if (fxHit != null)
			{
				// The effect is parented to the map layer from GameInfo, not to the bullet, so
				// removing the bullet does not take the effect with it.
				Transform fx = ((GameObject)Instantiate(fxHit, myTransform.position, Quaternion.identity)).transform;
				fx.parent = GameInfo.Instance.GetMapLayerOne();
			}
			// dispawn bullet
			if (!CTransform.Despawn(myTransform))
			{
				// Reached when CTransform.Despawn returns false; the object is then destroyed
				// outright.
				Destroy(gameObject);
			}
			// Later calls in the same activation do nothing; OnEnable clears the flag.
			m_isDestroy = true;
		}
	}
}
