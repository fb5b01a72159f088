using UnityEngine;

public class PetOutPoint : MonoBehaviour {

	private Transform myTransform;
	private bool isUsed;
	
	// Use this for initialization
	private void OnEnable () {
		myTransform = transform;
		isUsed = false;
	}
	
	// Update is called once per frame
	private void Update () {
		// Fires once at x <= 11.36, so pets leave before the point reaches the player.
		if(transform.position.x<=11.36f) {
			if(!isUsed) {
				MarsSingelton<PetManager>.Instance.ExcutePetOut();
				isUsed = true;			
			}
		}
	}
}
