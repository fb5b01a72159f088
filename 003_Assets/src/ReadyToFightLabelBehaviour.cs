/*
 * Raises UIManager's ParkourToFightLabelOutEvent, if it has subscribers, on every frame this
 * object's x is at or below 11.36. It fires repeatedly, not just once.
 */
using UnityEngine;

public class ReadyToFightLabelBehaviour : MonoBehaviour {
	
	private Transform myTransform ;
	
	void OnEnable(){		
		myTransform = transform;
	}
	
	
	void Update () {
	
		if(myTransform.position.x <= 11.36f){
			if(MarsSingelton<UIManager>.Instance.ParkourToFightLabelOutEvent != null) {
				MarsSingelton<UIManager>.Instance.ParkourToFightLabelOutEvent();
			}
		}
		
	}
}
