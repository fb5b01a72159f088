/*
 * A store package button that looks up the card tab and shows its light effect each time it is
 * enabled. A click asks the card tab for package packageIndex, passing the button itself, and
 * hides the light until ShowFxLight turns it back on. Pressing and releasing play the scale tween
 * forward and back.
 */
using UnityEngine;

 

public class CBtnPackage : MarsBehaviour 
{
    private bool isInit;
    public int packageIndex;
    public CTabCard cardTab;

    public TweenScale tweenScale;
    public TweenColor tweenMain;
    public TweenColor tweenTop;

    public GameObject fxLight;

	void OnEnable () 
    {
        isInit = false;
        Init();

        if (fxLight != null)
            fxLight.SetActive(true);
	}

    public void Init()
    {
        // Tab slot 2 is taken as the card tab; the as cast yields null if that slot holds another
        // type.
        cardTab = MarsSingelton<UIManager>.Instance.storeController.tabControllers[2] as CTabCard;
        isInit = true;
    }

	void OnPress(bool isPress)
    {
        if (isPress)
        {
            tweenScale.PlayForward();
        }
        else
        {
            tweenScale.PlayReverse();
        }
    }

	void OnClick()
	{
        cardTab.GetOnePackage(packageIndex, this);

        if (fxLight != null)
            fxLight.SetActive(false);
    }

    public void ShowFxLight()
    {
        if (fxLight != null)
            fxLight.SetActive(true);
    }
}
