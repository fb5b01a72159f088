/*
 * Destroys the assigned parent object on request, not this object.
 */
using UnityEngine;

public class CHurtEffect : MonoBehaviour {
	public GameObject theParent;

	public void DestroyParent(){
		Destroy(theParent);
	}
}
