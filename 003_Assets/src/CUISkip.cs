/*
 * Drives a skip button. Enter plays the appear tween, stores a single callback and enables the
 * click area. A click runs that callback, and then Exit plays the tween backwards, clears the
 * callback and disables the collider. Pressing scales the button.
 */
using UnityEngine;

public class CUISkip : MarsBehaviour {
	public delegate void SkipDelegate();
	public TweenAlpha skipBorn;
	public TweenAlpha skipIdle;
	public TweenScale skipTs;

	public BoxCollider btnCollider;
	public GameObject skipGo;
	public SkipDelegate OnSkip;

	private bool isBorn;

	public EventDelegate BornDelegate;

	#region Event
	private void OnPress(bool isPress) {
		if(isPress) {
			skipTs.PlayForward();
		}else {
			skipTs.PlayReverse();
		}
	}
	
	private void OnClick() {
		if(OnSkip!=null) {
			OnSkip();
		}
		Exit();
	}
	#endregion

	public void Enter(SkipDelegate _event) {
		// On a repeat Enter the appear tween is rewound so it replays from its start.
		if(isBorn) {
			skipBorn.ResetToBeginning();
		}
		skipBorn.PlayForward();
		SetSkipEvent(_event);
		btnCollider.enabled = true;
		btnCollider.size = new Vector3(200,150,0);
		isBorn = true;
	}

	public void Exit() {
		if(isBorn) {
			skipBorn.PlayReverse();
			skipBorn.SetOnFinished(BornDelegate);
			OnSkip = null;
			btnCollider.enabled = false;
			isBorn = false;
		}
	}

	private void DeactiveSelf() {
		skipBorn.onFinished.Clear();
		skipGo.SetActive(false);
	}

	private void SetSkipEvent(SkipDelegate _event) {
		OnSkip = null;
		OnSkip += _event;
	}
}
