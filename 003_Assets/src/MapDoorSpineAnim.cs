/*
 * Registers OpenDoor with GameInfo on enable; it plays the Spine animation once on track 0, and
 * re-enables reset the skeleton to its setup pose.
 */
using UnityEngine;

public class MapDoorSpineAnim : MonoBehaviour 
{
	

	private SkeletonAnimation skeletonAnim;

	private void OnEnable()
	{
		if(skeletonAnim == null)
		{
			skeletonAnim = GetComponent<SkeletonAnimation>();
		}
		else
		{
			if(skeletonAnim.skeleton != null)
			{
				skeletonAnim.skeleton.SetToSetupPose();
			}
		}
		MarsSingelton<GameInfo>.Instance.SetOpenDoorEvent(OpenDoor);
	}

	private void OpenDoor()
	{
		skeletonAnim.state.SetAnimation(0, "animation", false);

		
	}
}
