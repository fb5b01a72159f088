/*
 * Scales the button on press and back on release when a tween is set, and on click runs the one
 * callback last given to SetRebornEvent.
 */
using UnityEngine;

public class CUIBtnReborn : MarsBehaviour {

	public delegate void RebornDelegate();
	public RebornDelegate OnClickReborn;
	public TweenScale btnScaleTween;
	private void OnPress(bool isPress){
		if(isPress){
			if(btnScaleTween != null)
				btnScaleTween.PlayForward();
			
		}else{
			if(btnScaleTween != null)
				btnScaleTween.PlayReverse();	
		}
	}
	
	private void OnClick(){
		if(OnClickReborn != null)
			OnClickReborn();
	}


	private void RebornCharacter()
	{
		MarsSingelton<GameInfo>.Instance.role.m_System.Reborn();
	}


	public void SetRebornEvent(RebornDelegate _event){
		// Assignment replaces any earlier handler, so only one runs.
		OnClickReborn = null;
		OnClickReborn = _event;
	}
}
