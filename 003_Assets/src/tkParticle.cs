/*
 * On every enable, sets the particle system renderer's sorting order to sortInOrder.
 */
using UnityEngine;

public class tkParticle : MarsBehaviour {

	private ParticleSystem p_System;
	public int sortInOrder;

	// Use this for initialization
	void OnEnable () {
		p_System = this.GetInterfaceComponent<ParticleSystem>();
		p_System.renderer.sortingOrder = sortInOrder;
	}
	

}
