/*
 * Button that resets its scale to one on each enable, plays btnScale forward on press and back on
 * release, and raises OnClickEvent on click.
 */
using UnityEngine;

public class CBtnStoreContinue : MonoBehaviour
{
	public delegate void OnClickDelegate();

	public OnClickDelegate OnClickEvent;

	public TweenScale btnScale;

	private void OnEnable()
	{
		transform.localScale = Vector3.one;
	}

	private void OnPress(bool isPressed)
	{
		if (btnScale == null)
		{
			return;
		}
		if (isPressed)
		{
			btnScale.PlayForward();
		}
		else
		{
			btnScale.PlayReverse();
		}
	}

	private void OnClick()
	{
		if (OnClickEvent != null)
		{
			OnClickEvent();
		}
	}
}
