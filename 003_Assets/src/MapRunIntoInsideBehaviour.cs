/*
 * Once per enable, checking every 10th frame, calls SetCharacterIn when this object's x is at or
 * left of the player character's x. It skips the call while the next map type is Map_OUT.
 */
using UnityEngine;

public class MapRunIntoInsideBehaviour : MarsBehaviour {
	
	
	private bool isUsed;
	private Transform character;
	private Transform myTransform;
	
	void OnEnable() {
		isUsed = false;
		if (character == null && MarsSingelton<GameInfo>.Instance.role != null) {
			character = MarsSingelton<GameInfo>.Instance.role.m_Character;
		}
		if(myTransform == null) {
			myTransform = transform;
		}
	}
	
	
	void Update () {
		if(Time.frameCount % 10 == 0 &&  !isUsed) {
			// The lookup is retried here because the role may not exist yet when OnEnable runs.
			if (character == null && MarsSingelton<GameInfo>.Instance.role != null) {
				character = MarsSingelton<GameInfo>.Instance.role.m_Character;
			}
			if(character != null && myTransform.position.x <= character.position.x && MarsSingelton<GameManager>.Instance.theMapManager.GetNextMapType() != CMapType.Map_OUT ) {
				MarsSingelton<GameCenter>.Instance.SetCharacterIn();
				isUsed = true;
			}
		}
	}
}
