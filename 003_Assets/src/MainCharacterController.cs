/*
 * Moves the intro character through seven legs. Each leg teleports it to points[i] and tweens it
 * linearly by the offset to targetPoints[i], with flipX setting its facing. MoveZero tints the
 * skeleton black, speeds it to 1.5 and starts the run loop. MoveFive restores white, takes 0.4 s
 * and then switches to idle, and MoveSix runs again for the final leg. Start must run before any
 * move, since it caches the skeleton and transform.
 */
using UnityEngine;

public class MainCharacterController : MarsBehaviour {
	public Transform[] points;
	public Transform[] targetPoints;
	
	private SkeletonAnimation skeletonAnim;
	private Transform myTrans;
	private GameObject myGo;
	
	void Start () {
		// Both arrays need at least seven entries, for indexes 0 to 6.
		skeletonAnim=GetInterfaceComponent<SkeletonAnimation>();
		myTrans = transform;
		myGo = gameObject;
	}	
			
	public void MoveZero()
	{
		skeletonAnim.skeleton.R=0f;
		skeletonAnim.skeleton.G=0f;
		skeletonAnim.skeleton.B=0f;
		skeletonAnim.timeScale = 1.5f;
		Run ();
		MoveOnce (0, true, 1f);
	}
	
	public void MoveOne()
	{
		MoveOnce (1, false, 1f);
	}
	
	public void MoveTwo()
	{		
		MoveOnce (2, true, 1f);
	}

	public void MoveThree()
	{		
		MoveOnce (3, false, 1f);
	}
	
	public void MoveFour()
	{		
		MoveOnce (4, true, 1f);
	}
	
	public void MoveFive()
	{
		skeletonAnim.skeleton.R=1f;
		skeletonAnim.skeleton.G=1f;
		skeletonAnim.skeleton.B=1f;
		MoveOnce (5, false, 0.4f);
		// The idle switch is timed to the 0.4 s leg above.
		C_Invoke (StopToIdle , 0.4f);
	}

	public void MoveSix()
	{
		Run ();
		MoveOnce (6, false, 1f);
	}
	
	private void StopToIdle()
	{
		skeletonAnim.timeScale = 1f;
		skeletonAnim.state.SetAnimation(0,"idle",true);
	}

	private void Run()
	{
		skeletonAnim.state.SetAnimation(0, "run", true);
	}

	private void MoveOnce(int _index, bool _FlipX, float _time)
	{
		// Stopping tweens first keeps a leg still in progress from adding its remaining motion to
		// this one.
		iTween.Stop (myGo);
		skeletonAnim.skeleton.flipX = _FlipX;
		// Snapping to the start point makes the MoveBy amount exactly targetPoints[i] minus
		// points[i].
		myTrans.position = points [_index].position;
		iTween.MoveBy(myGo,iTween.Hash("amount",targetPoints[_index].position-myTrans.position,"time",_time,"easeType",iTween.EaseType.linear));
	}

	/// <summary>
	/// This does the same leg without setting an easeType, and iTween sends the message named
	/// onFinished when it completes.
	/// </summary>
	private void MoveOnce(int _index, bool _FlipX, float _time,string onFinished)
	{
		iTween.Stop (myGo);
		skeletonAnim.skeleton.flipX = _FlipX;
		myTrans.position = points [_index].position;
		iTween.MoveBy(myGo,iTween.Hash("amount",targetPoints[_index].position-myTrans.position,"time",_time,"oncomplete",onFinished));
	}
}
