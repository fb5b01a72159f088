/*
 * Adds no behaviour; OnEnable only defers to the base class.
 */
using UnityEngine;

public class ShirenhuaAnimation : AnimationBase {

	public override void OnEnable()
	{
		base.OnEnable();
	}
}
