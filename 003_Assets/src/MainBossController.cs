/*
 * Drives the boss's skeleton animation on track 0. BossIn plays the entry clip once and queues the
 * idle clip to loop after it, and BossOut plays the exit clip once. Each call first sets timeScale
 * back to 1.
 */
using UnityEngine;

public class MainBossController : MarsBehaviour {
	public SkeletonAnimation skeletonAnim;
	private string animIn="gongji3";
	private string animOut="gongji2";
	private string animIdle="daiji";

	public void BossIn()
	{
		PlayAnim (animIn, false);
		AddAnim (animIdle, true);
	}

	public void BossOut()
	{
		PlayAnim (animOut, false);
	}
	
	private void PlayAnim(string _animName,bool _loop)
	{
		skeletonAnim.timeScale = 1f;
		skeletonAnim.state.SetAnimation (0, _animName, _loop);
				
	}

	private void AddAnim(string _animName,bool _loop)
	{
		skeletonAnim.timeScale = 1f;
		// The clip is queued on track 0 behind the current one instead of replacing it.
		skeletonAnim.state.AddAnimation (0, _animName, _loop, 0f);		
	}
}
