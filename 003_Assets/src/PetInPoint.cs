using UnityEngine;

public class PetInPoint : MarsBehaviour {
	
	private Transform myTransform;
	private bool isUsed;
	
	// Use this for initialization
	private void OnEnable () {
		myTransform = transform;
		isUsed = false;
	}
	
	// Update is called once per frame
	private void Update () {
		// Fires once, when the point scrolls to x <= 0, and re-arms only on re-enable.
		if(transform.position.x<=0) {
			if(!isUsed) {
				MarsSingelton<PetManager>.Instance.ResumeAllPet();
				MarsSingelton<PetManager>.Instance.ExcutePetIn();
				isUsed = true;			
			}
		}
	}
}
