/*
 * Start button that drives the Animator integer "IsPlay": 2 on enable, 0 while pressed, 1 on
 * release. A click fires the registered handler, disables the BoxCollider so it can't be clicked
 * again, and plays "StartOut".
 */
using UnityEngine;

public class CBtnClickStart : MarsBehaviour
{
    public delegate void ClickDelegate();
    public ClickDelegate OnClickEvent;

    Animator myAnim;

    void OnEnable()
    {
        myAnim = this.GetInterfaceComponent<Animator>();
        myAnim.SetInteger("IsPlay", 2);
    }

    void OnPress(bool isPress)
    {
        if (isPress)
        {
            myAnim.SetInteger("IsPlay", 0);
        }
        else
        {
            myAnim.SetInteger("IsPlay", 1);
        }
    }

    void OnClick()
    {
        if (OnClickEvent != null)
        {
            OnClickEvent();
        }
        GetComponent<BoxCollider>().enabled = false;
        myAnim.Play("StartOut");
    }

    /// <summary>
    /// Replaces any earlier handler rather than adding to it.
    /// </summary>
    public void SetClickEvent(ClickDelegate _event)
    {
        OnClickEvent = null;
        OnClickEvent += _event;
    }
}
