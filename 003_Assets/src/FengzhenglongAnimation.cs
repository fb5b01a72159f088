/*
 * Plays skillAnim or flyAnim, looping, through the base class's SetSkeletonAnim.
 */
using UnityEngine;

public class FengzhenglongAnimation : AnimationBase {

	public AnimationType skillAnim;
	public AnimationType flyAnim;

	public override void OnEnable()
	{
		base.OnEnable();
	}

	public void Light()
	{
		SetSkeletonAnim(skillAnim, true);
	}

	public void PlayDefaultAnim()
	{
		SetSkeletonAnim(flyAnim, true);
	}
}
