using UnityEngine;

/// <summary>
/// Animation wrapper for the dinosaur pet; it adds nothing to AnimationBase.
/// </summary>
public class XiaokonglongAnimation : AnimationBase {

	public override void OnEnable()
	{
		base.OnEnable();
	}
}
