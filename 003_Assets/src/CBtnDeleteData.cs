/*
 * Button that scales up through tScale while held and back on release, and on click invokes one
 * handler set by SetClickEvent.
 */
using UnityEngine;

public class CBtnDeleteData : MarsBehaviour
{
    public delegate void ClickDelegate();
    public ClickDelegate OnClickEvent;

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

    void OnClick()
    {
        if (OnClickEvent != null)
        {
            OnClickEvent();
        }
    }

    public void SetClickEvent(ClickDelegate _onClickEvent)
    {
        // Clearing first keeps exactly one handler.
        OnClickEvent = null;
        OnClickEvent += _onClickEvent;
    }
}
