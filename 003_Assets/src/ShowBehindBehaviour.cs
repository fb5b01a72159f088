/*
 * Caches its transform on enable; its Update does nothing.
 */
using UnityEngine;

public class ShowBehindBehaviour : MarsBehaviour {
	
	private Transform myTransform ;
	
	void OnEnable(){		
		myTransform = transform;
	}
	
	
	void Update () {
	}
}
