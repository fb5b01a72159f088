/*
 * Cycles track 0 through animations 0, 1, 2, 0 and so on by chaining Complete handlers.
 * StartAnimation starts entry 0, and each handler sets the next animation, then attaches the
 * following handler to the entry it just set. The list needs at least three entries.
 * UpdateAnimation has no per-frame work because the chain drives itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class AnimationFightMonster02 : IMapAnimation {
	
	private SkeletonAnimation m_anim;
	private List<AnimationType> m_animations = new List<AnimationType>();
	private int m_step;
	
	public AnimationFightMonster02(SkeletonAnimation skeleton, List<AnimationType> animations, int step){
		if(skeleton==null){
			Debug.Log("skeleton is null");
		}
		m_anim = skeleton;
		for(int a=0;a<animations.Count;a++){
			m_animations.Add(animations[a]);
		}
		m_step = step;
	}
	
	public void UpdateAnimation(){
	}
	
	private void SecondAnim(AnimationState state,int trackIndex,int loopCount){
		state.SetAnimation(0,m_animations[1].animationName,false);
		// GetCurrent(0) here returns the entry that SetAnimation just created, so ThirdAnim fires
		// when animation 1 completes.
		m_anim.state.GetCurrent(0).Complete -= SecondAnim;
		m_anim.state.GetCurrent(0).Complete += ThirdAnim;
	}

	private void ThirdAnim(AnimationState state,int trackIndex ,int loopCount){
		state.SetAnimation(0,m_animations[2].animationName,false);
		m_anim.state.GetCurrent(0).Complete += FirstAnim;

	}

	private void FirstAnim(AnimationState state,int trackIndex,int loopCount){
		state.SetAnimation(0,m_animations[0].animationName,false);
		m_anim.state.GetCurrent(0).Complete += SecondAnim;
	}
	
	public void StartAnimation(){
		if(m_anim == null){
			Debug.Log("anim is null");
		}
		if(m_anim.state == null){
			Debug.Log("anim's state is null");
		}
		m_anim.state.SetAnimation(0,m_animations[0].animationName,true);
		m_anim.state.GetCurrent(0).Complete+=SecondAnim;
	}
}
