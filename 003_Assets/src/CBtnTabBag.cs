/*
 * Tab button that plays btnScale forward on press and back on release, unless isDisable is set or
 * no tween is assigned. Its click does nothing for any index.
 */
using UnityEngine;

public class CBtnTabBag : MarsBehaviour
{
	public int btnIndex;

	public TweenScale btnScale;

	public bool isDisable;

	private void OnPress(bool isPress)
	{

		if (isDisable)
		{
			return;
		}
		if (btnScale == null)
		{
			return;
		}
		if (isPress)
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
		switch (btnIndex)
		{
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		}
	}
}
