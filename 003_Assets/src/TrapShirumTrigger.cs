/*
 * When a live character enters this trigger while falling (negative y velocity), kills
 * targetShirum through GameInfo and makes the character do a trap jump.
 */
using UnityEngine;

public class TrapShirumTrigger : MonoBehaviour {

	public Transform targetShirum;

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.transform.CompareTag("character") && MarsSingelton<GameInfo>.Instance.role.m_System.ctrlCharacterState != ControlCharacterState.Dead)
		{
			if(MarsSingelton<GameInfo>.Instance.role.m_System.rigidbody2D.velocity.y < 0)
			{
				MarsSingelton<GameInfo>.Instance.KillTrap(targetShirum);
				MarsSingelton<GameInfo>.Instance.role.m_System.TrapJump();
			}
		}
	}
}
