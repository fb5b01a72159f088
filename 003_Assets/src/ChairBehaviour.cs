/*
 * While its world x is between -3 and 18, the object moves up and down between its starting y and
 * the waypoint's y at 2 units per second. FixedUpdate looks for a Rigidbody2D on characterLayer
 * inside the box spanned by the two corner transforms. Update then moves that body by the same
 * per-frame step. Disabling snaps the object back to its starting y.
 */
using UnityEngine;

public class ChairBehaviour : MonoBehaviour 
{
	public Transform m_WayPoint; // 目的地
		
	// 下から上までのあたり判定
	public Transform m_topLeft;
	public Transform m_rightBottom;
	public LayerMask characterLayer;
	
	private Transform myTransform;
	
	private float m_speed = 2.0f;
	
	private Vector3 m_direction; // 移動方向
	
	private float m_minY,m_maxY;
	
	private Rigidbody2D m_player;
	
	private Collider2D m_playerCollider;
	
	private Vector3 frameMovement;

	private void OnEnable()
	{
		myTransform = transform;
		
		m_direction = Vector3.up;

		m_minY = myTransform.position.y;

		m_maxY = m_WayPoint.position.y;
	}

	
	private void Update()
	{
		if(!myTransform)
		{
			return;
		}

		if(myTransform.position.x <= 18f)
		{
			if(myTransform.position.x >= -3f)
			{
				MoveUpdate();
			}
		}
	}

	private void FixedUpdate()
	{
		if(m_topLeft != null && m_rightBottom != null)
		{
			// If either corner is unassigned, this assignment is skipped, so the collider found
			// earlier is kept.
			m_playerCollider = Physics2D.OverlapArea(m_topLeft.position,m_rightBottom.position,characterLayer);
			
		}
		
		if( m_playerCollider !=null )
		{
			m_player = m_playerCollider.transform.GetComponent<Rigidbody2D>();	
		}
		else
		{
			m_player =null; 
		}
	}

	private void OnDrawGizmos()
	{
		if(m_topLeft != null && m_rightBottom != null)
		{
			Gizmos.color = Color.yellow;
			
			Gizmos.DrawLine(m_topLeft.position,new Vector3(m_rightBottom.position.x,m_topLeft.position.y,m_topLeft.position.z));
			
			Gizmos.DrawLine(m_topLeft.position,new Vector3(m_topLeft.position.x,m_rightBottom.position.y,m_topLeft.position.z));
			
			Gizmos.DrawLine(m_rightBottom.position,new Vector3(m_rightBottom.position.x,m_topLeft.position.y,m_topLeft.position.z));
			
			Gizmos.DrawLine(m_rightBottom.position,new Vector3(m_topLeft.position.x,m_rightBottom.position.y,m_topLeft.position.z));
		}
	}
	
	private void MoveUpdate()
	{
		// Direction flips only when a bound is reached while moving toward it, so overshooting by
		// one frame's step cannot cause repeated flipping.
		if(myTransform.position.y <= m_minY && m_direction.y < 0)
		{
			m_direction = Vector3.up;
		}
		
		if(myTransform.position.y >= m_maxY && m_direction.y > 0)
		{
			m_direction = -Vector3.up;
		}

		frameMovement = m_direction * m_speed * Time.deltaTime;
		
		myTransform.position += frameMovement;
		
		
		if(m_player!=null)
		{
				
			// Only a body that is falling or at rest is carried; one moving upward keeps its own
			// motion.
			if(m_player.velocity.y <= 0)
			{
				m_player.transform.position +=  frameMovement;
			}

		}
	}
	
	private void OnDisable()
	{

		myTransform.position -= new Vector3(0f,myTransform.position.y - m_minY,0f);
		
	}
}
