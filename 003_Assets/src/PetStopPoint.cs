using UnityEngine;

public class PetStopPoint : MonoBehaviour {

	private Transform myTransform;
	private bool isUsed;
	
	// Use this for initializzation
	private void OnEnable () {
		myTransform = transform;
		isUsed = false;
	}
	
	// Update is called once per frame
	private void Update () {
		// Fires once at x <= 0; stopped pets do not start their next cooldown or re-enter until
		// resumed.
		if(transform.position.x<=0) {
			if(!isUsed) {
				MarsSingelton<PetManager>.Instance.StopAllPet();
				isUsed = true;			
			}
		}
	}
}
