/*
 * Scales the button up while pressed and back on release, and forwards each click to OnClickBtn
 * when one is assigned.
 */
using UnityEngine;

public class CbtnInfGift : MonoBehaviour {
	public delegate void OnClickDelegate();
	public TweenScale scaleTW;

	public OnClickDelegate OnClickBtn;
	void OnPress(bool isPress)
	{
		if (isPress) {
			scaleTW.PlayForward();
		} else {
			scaleTW.PlayReverse();
		}
	}

	void OnClick()
	{
		if (OnClickBtn != null) {
			OnClickBtn();
		}
	}
}
