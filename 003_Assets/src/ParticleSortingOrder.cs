/*
 * Applies the configured sorting order to this object's particle renderer whenever the component
 * is enabled.
 */
using UnityEngine;

public class ParticleSortingOrder : MonoBehaviour {
	public int sortingOrder = 1000;

	void OnEnable () {
		particleSystem.renderer.sortingOrder = sortingOrder;
	}
}
