/*
 * Hides m_Door while the player character is within m_Distance of this object along x, and shows
 * it again otherwise. The character is fetched from GameInfo as soon as a role exists.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour {

	public Transform m_Door;

	public float m_Distance;

	private Transform myTransform;

	private Transform m_character;

	void OnEnable () {
		myTransform = this.transform;
		if(MarsSingelton<GameInfo>.Instance.role != null)
		{
			m_character = MarsSingelton<GameInfo>.Instance.role.m_Character;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Until a role exists, the lookup is retried every frame and the distance check is
		// skipped.
		if(!m_character)
		{
			if(MarsSingelton<GameInfo>.Instance.role != null)
			{
				m_character = MarsSingelton<GameInfo>.Instance.role.m_Character;
			}
			return;
		}
		// Only x counts: with m_Distance 3, positions x=10 and x=12.5 differ by 2.5, so the door
		// is hidden.
		if(Mathf.Abs(myTransform.position.x - m_character.position.x) <= m_Distance)
		{
			if(m_Door.gameObject.activeSelf)
				m_Door.gameObject.SetActive(false);
		}
		else
		{
			if(!m_Door.gameObject.activeSelf)
				m_Door.gameObject.SetActive(true);
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(transform.position, new Vector3(m_Distance, m_Distance, 0));
	}

}
