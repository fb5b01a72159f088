/*
 * Wraps a Spine SkeletonAnimation so pet code can play named clips on track 0 and react when they
 * complete. Init must be given the SkeletonAnimation first; until then the set, add and event
 * calls log or do nothing. The serializable AnimationType entries let the idle, run and jump clips
 * be picked in the inspector, and subclasses can override Idle, Run and Jump.
 */
using System;
using UnityEngine;
using Spine;

public class AnimationBase:MarsBehaviour
{
		[Serializable]
		public  class AnimationType
		{
				public string animName;
				[Range(0,1)]
				public float animSpeed;
		}
		
	
		public AnimationType idle;
		public AnimationType run;
		public AnimationType jump;
		
		
		private  SkeletonAnimation skeletonAnimation;
		
	
		public virtual void OnEnable ()
		{
		}
	
		public virtual void Init (SkeletonAnimation _skeletonAnimation)
		{
				skeletonAnimation = _skeletonAnimation;
		}
		
	    
		public void SetSkeletonAnim (AnimationType _anim, bool _loop)
		{
				SetSkeletonAnim (_anim.animName, _loop);
		}

		public void SetSkeletonAnim (string _animName, bool _loop)
		{
				if (skeletonAnimation == null) {
						Debug.Log ("skeletonanimation is null");
						return;
				}

				if (skeletonAnimation.skeleton == null) {
						Debug.Log ("skeleton is null");
						return;
				}
				
				// SetAnimation replaces whatever is on track 0 at once, unlike AddAnimation below,
				// which queues after the current entry.
				skeletonAnimation.state.SetAnimation (0, _animName, _loop);
		
		}

		public void AddSkeletonAnim (AnimationType _anim, bool _loop, float _delay)
		{
				AddSkeletonAnim (_anim.animName, _loop, _delay);
		}

		public void AddSkeletonAnim (string _animName, bool _loop, float _delay)
		{
				if (skeletonAnimation != null) {
						// Queued on track 0 behind the current entry, with _delay passed straight
						// to Spine's AddAnimation.
						skeletonAnimation.state.AddAnimation (0, _animName,_loop,_delay);
				}
		}
	
		public void AddCompleteEvent (Spine.AnimationState.CompleteDelegate onComplete)
		{
				if (skeletonAnimation != null) {
						skeletonAnimation.state.Complete += onComplete;
				}
		}
		
		public void RemoveCompeleteEvent (Spine.AnimationState.CompleteDelegate onComplete)
		{
				if (skeletonAnimation != null) {
						skeletonAnimation.state.Complete -= onComplete;
				}
		}
	
		public float GetAnimTime ()
		{
				// Progress as a fraction of the current track-0 entry, e.g. Time 0.5 over EndTime
				// 2 gives 0.25.
				float _fPassTime = skeletonAnimation.state.GetCurrent (0).Time / skeletonAnimation.state.GetCurrent (0).EndTime;
				return _fPassTime;
		}
		
		public virtual void Idle()
		{
				SetSkeletonAnim(idle, true);
		}
		
		public virtual void Run()
		{
				// Bones go back to the setup pose before the run loop starts, so pose left by the
				// previous clip does not carry over.
				skeletonAnimation.skeleton.SetToSetupPose();
			    SetSkeletonAnim(run,true);
				
		}
		
		public virtual void Jump()
		{
		
				SetSkeletonAnim(jump,false);
				
		}
		
}
