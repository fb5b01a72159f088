/*
 * Restarts the width tween from its beginning each time the object is enabled.
 */
using UnityEngine;

public class CUITween : MonoBehaviour {
	public TweenWidth tweenWidth;

	void OnEnable()
	{
		tweenWidth.enabled=true;
		tweenWidth.ResetToBeginning();
		tweenWidth.PlayForward();
	}
}
