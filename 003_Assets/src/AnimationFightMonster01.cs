/*
 * Plays Spine animations on track 0 of the given skeleton. StartAnimation loops entry 0. When the
 * current entry completes, entry 1 plays once and then entry 0 loops again, so the list needs at
 * least two entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class AnimationFightMonster01 : IMapAnimation {

	private SkeletonAnimation m_anim;
	private List<AnimationType> m_animations = new List<AnimationType>();
	private int m_step;

	public AnimationFightMonster01(SkeletonAnimation skeleton, List<AnimationType> animations, int step){
		m_anim = skeleton;
		for(int a=0;a<animations.Count;a++){
			m_animations.Add(animations[a]);
		}
		m_step = step;
	}

	public void UpdateAnimation(){
		// m_step must be nonzero because it is the modulus. With m_step 5, SecondAnim is attached
		// on frames 5, 10, 15 and so on, each time to whichever entry is current.
		if (Time.frameCount % m_step == 0) {
			m_anim.state.GetCurrent(0).Complete += SecondAnim;
		}
	}

	private void SecondAnim(AnimationState state ,int trackIndex, int loopCount){
		state.SetAnimation(0,m_animations[1].animationName,false);
		state.AddAnimation(0,m_animations[0].animationName,true,0);
	}

	public void StartAnimation(){
		m_anim.state.SetAnimation(0,m_animations[0].animationName,true);
	}
}
