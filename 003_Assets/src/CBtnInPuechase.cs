/*
 * Handles the purchase-menu buttons: press and release scale the button through its tween, and a
 * click acts only for the Close type, closing the purchase menu.
 */
using UnityEngine;

public class CBtnInPuechase : MarsBehaviour {

    public enum BtnType
    {
        S,
        M,
        L,
        XL,
        XXL,
        XXXL,
		Close
    }

	public BtnType myType;

	public TweenScale theScale;

	void OnPress(bool isPress)
	{
		if (theScale != null)
		{
			if (isPress)
			{
				theScale.PlayForward();
			}
			else
			{
				theScale.PlayReverse();
			}
		}
	}

	void OnClick()
	{
		// The size types S to XXXL have no case here, so clicking them does nothing.
		switch (myType)
		{
			case BtnType.Close:
				MarsSingelton<UIManager>.Instance.ClosePurchaseMenu();
				break;
		}
	}

	void Close()
	{
		MarsSingelton<UIManager>.Instance.CloseSecondMenu();
	}

}
