/*
 * On every enable, applies sortOrder to the legacy ParticleRenderer's sorting order.
 */
using UnityEngine;

public class tkParticleRender : MonoBehaviour {

	private ParticleRenderer thePRender;
	public int sortOrder;
	// Use this for initialization
	void OnEnable () {
		thePRender = GetComponent<ParticleRenderer>();
		thePRender.sortingOrder = sortOrder;
	}
	

}
