/*
 * Scales the assigned tween up while pressed and back down on release; clicks do nothing.
 */
using UnityEngine;

public class OnClickPingcoo : MonoBehaviour {
	
	public TweenScale scaleTween;

	private void OnClick () {
	}
	
	private void OnPress (bool isPressed) {
		if (scaleTween == null) return;
		if (isPressed)
			scaleTween.PlayForward();
		else
			scaleTween.PlayReverse();
	}
}
