/*
 * Guide button that plays its scale tween forward while pressed and in reverse on release, runs
 * the registered click callback, and then hides its light effect. Enabling the button or calling
 * ShowFxLight turns the light back on.
 */
using UnityEngine;

public class CBtnGuidePackage : MarsBehaviour
{
    public TweenScale tweenScale;
    public GameObject fxLight;

    public OnClickDelegate OnClickEvent;
    public delegate void OnClickDelegate();

    #region MonoBehavious
    void OnEnable()
    {
        if (fxLight != null)
            fxLight.SetActive(true);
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
        if (OnClickEvent != null)
        {
            OnClickEvent();
        }
        if (fxLight != null)
            fxLight.SetActive(false);
    }
    #endregion

    public void SetClickEvent(OnClickDelegate _event)
    {
        // Clearing the delegate first means the new handler replaces any earlier ones, so only the
        // latest registered callback runs on click.
        OnClickEvent = null;
        OnClickEvent += _event;
    }

    public void ShowFxLight()
    {
        if (fxLight != null)
            fxLight.SetActive(true);
    }
}
