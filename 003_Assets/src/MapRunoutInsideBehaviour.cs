/*
 * Checks every 10th frame and, once per enable, calls SetCharacterOut when this object's x is at
 * or left of the player character's x.
 */
using UnityEngine;

public class MapRunoutInsideBehaviour : MarsBehaviour {
	private bool isUsed;
	private Transform character;
	
	private Transform myTrans;
	// Use this for initialization
	void OnEnable () {
		isUsed = false;
		if (character == null && MarsSingelton<GameInfo>.Instance.role != null) {
			character = MarsSingelton<GameInfo>.Instance.role.m_Character;
		}
		if(myTrans == null) {
			myTrans = transform;
		}
	}
	
	
	void Update () {
		if(Time.frameCount % 10 == 0 && !isUsed){
			// The character is fetched again here in case the role was still null during OnEnable.
			if (character == null && MarsSingelton<GameInfo>.Instance.role != null) {
				character = MarsSingelton<GameInfo>.Instance.role.m_Character;
			}
			if(character != null && myTrans.position.x <= character.position.x ){
				MarsSingelton<GameCenter>.Instance.SetCharacterOut();
				isUsed = true;		
			}			
		}
	}
}
