/*
 * Shows or hides the game object held in thisGO on request.
 */
using UnityEngine;

public class CUIActive : MarsBehaviour {
	public void SetEnable() {
		thisGO.SetActive(true);
	}
	
	public void SetDisable() {
		thisGO.SetActive(false);
	}
}
