/*
 * Plays the named Spine animation once, on track 0, when the object starts.
 */
using UnityEngine;

public class AttackEffect : MonoBehaviour {

    public SkeletonAnimation skeletonAnim;
    public string animName = "animation";


	// Use this for initialization
	void Start ()
	{
	    skeletonAnim.state.SetAnimation(0, animName, false);
	}
}
