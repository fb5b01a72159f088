/*
 * Gold pickup playing a looping skeleton animation. Once set up, it tests collision with the
 * player character through MapCollider and hands itself back to its parent GoldSpawnPoint when
 * collected or when it passes x 0. While GameInfo.isCitie is set, gold within citieDistance
 * detaches from its parent and moves toward the character every frame.
 */
using UnityEngine;

public class tkGold : MarsBehaviour {

	public Transform ColliderCenter;
	public float radius = 1.0f;

	public float citieDistance = 6.0f;
	public float citieSpeed = 5.0f;
	private SkeletonAnimation anim;
	private Transform myTransform;
	private MapCollider m_collider;
	private CharacterSystem system;
	private float delay;
	private int force;
	private GoldSpawnPoint goldSpawn;
	private bool isInit;
	private bool IsChaos;
	private bool isEffect;
	private bool isInitAnim;
	private bool isCitied;

	void OnEnable () {
		myTransform = this.transform;
		delay = 0;
		// IsChaos must be set through SetIsChaos before enabling. It turns about half the pickups
		// around y and delays the animation start by 0 to 0.99.
		if(IsChaos)
		{
			force = Random.Range(0, 2);
			delay = Random.Range(0, 100) / 100.0f;
			if(force == 0)
			{
				myTransform.Rotate(0.0f, 180.0f, 0.0f);
			}
		}
		isCitied = false;
		isEffect = false;
		isInitAnim = false;
	}
	
	void Update()
	{
		if(!isInitAnim)
		{
			// A cached animation is reset so that each enable restarts it.
			if(anim == null)
			{
				anim = GetComponent<SkeletonAnimation>();
			}else{
				anim.Reset();
			}
			anim.state.AddAnimation(0, "animation", true, delay);
			isInitAnim = true;
		}
		if(!isInit)
		{
			// Setup happens on the first Update, and FixedUpdate does nothing until then.
			system = MarsSingelton<GameInfo>.Instance.role.m_System;
			goldSpawn = myTransform.parent.GetComponent<GoldSpawnPoint>();
			if(MarsSingelton<GameInfo>.Instance.role.m_Character != null)
			{
				m_collider = new MapCollider(radius, ColliderCenter, MarsSingelton<GameInfo>.Instance.role.m_Character, system.characterCollider);
			}
			isInit = true;
		}
		if(MarsSingelton<GameInfo>.Instance.isCitie && !isCitied)
		{
			if(Vector2.Distance(myTransform.position, MarsSingelton<GameInfo>.Instance.role.m_Character.position) <= citieDistance)
			{
				isCitied = true;
				myTransform.parent = null;
			}
		}
		if(isCitied)
		{
			Vector3 offset = MarsSingelton<GameInfo>.Instance.role.m_Character.position - myTransform.position;
			// Within 1 unit the offset is normalized, so the final approach keeps citieSpeed.
			// Farther away, speed scales with distance: at 4 units and citieSpeed 5, it moves 20
			// units per second.
			if(offset.magnitude < 1.0f)
			{
				offset = offset.normalized;
			}
			myTransform.position += offset * citieSpeed * Time.deltaTime;
		}
	}
	
	void FixedUpdate () {
		if(!isInit)
		{
			return;
		}
		if(m_collider != null && ColliderCenter.position.x < 11.36)
		{
			m_collider.myFixedUpdate();
		}
		if(m_collider != null && m_collider.type == MapCollider.ColliderType.Collided)
		{
			// Cleared so no further collision checks or effects run after the pickup is handed
			// back.
			isInit = false;
			goldSpawn.DespawnGold(myTransform);
			if(!isEffect)
			{
				system.GetGold(myTransform.position - new Vector3(1.5f, 0, 0), myTransform.parent);
				isEffect = true;
			}
		}
		if(myTransform.position.x < 0.0f)
		{
			isInit = false;
			isEffect = false;
			goldSpawn.DespawnGold(myTransform);
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(ColliderCenter.position, radius);
	}

	public void SetIsChaos(bool _isChaos)
	{
		IsChaos = _isChaos;
	}

}
