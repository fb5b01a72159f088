/*
 * Caches its transform on enable; its Update method does nothing.
 */
using UnityEngine;

public class CoverBehindBehaviour : MarsBehaviour 
{
	private Transform myTransform;

	private void OnEnable()
	{
		myTransform = transform;
	}

	private void Update()
	{
	}
}
