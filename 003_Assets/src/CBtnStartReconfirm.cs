/*
 * Scales the button forward while pressed and back when released.
 */
using UnityEngine;

public class CBtnStartReconfirm : MonoBehaviour
{
	public TweenScale tScale;

	void OnPress(bool isPress) 
	{
		if (isPress) 
		{
			tScale.PlayForward();
		}
		else
		{
			tScale.PlayReverse();
		}
	}
}
