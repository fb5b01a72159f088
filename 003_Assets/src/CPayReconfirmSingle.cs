/*
 * Purchase confirmation panel with yes and no buttons and four number displays. Awake wires both
 * buttons to close the panel after a 0.2-second reverse scale, and SetOnCommit attaches a caller's
 * action to one button chosen by type. Reset reopens the panel and clears the numbers. After 0.2
 * seconds it runs a guide check; at guide step 3 that check points the guide at the yes button,
 * blackens and disables the no button, and advances the step. DrawNumber routes a count to one of
 * the four displays by index.
 */
using System;
using UnityEngine;

public class CPayReconfirmSingle : BaseView
{
    public GameObject panelReconfirm;

    public GameObject btnYes;
    public GameObject btnNo;

    public CUINumber purchaseHolyNumber;
    public CUINumber purchaseGemNumber;
    public CUINumber purchaseHolyNumberR;
    public CUINumber purchaseGemNumberR;

    public TweenScale reconfirmScale;

    public UISprite spriteNo;

    public Transform reconfirmYesTrans;

    int selectedIndex;

    void Awake()
    {
        QuickAddCBtnPressEvent(btnYes);
        QuickAddCBtnPressEvent(btnNo);

        AddCBtnClickEvent(btnNo, Close, null);
        AddCBtnClickEvent(btnYes, Close, null);
    }

    /// <summary>
    /// _type 0 binds the action to the no button and 1 to the yes button; any other value binds
    /// nothing.
    /// </summary>
    public void SetOnCommit(Action _action, int _type)
    {
        EventArgs _arg = new EventArgs();
        switch (_type)
        {
            case 0:
                AddCBtnClickEvent(btnNo, (a, b) => { _action(); }, _arg);
                break;
            case 1:
                AddCBtnClickEvent(btnYes, (a, b) => { _action(); }, _arg);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Restores the no button first, since ChargeStoreGuide may have blackened and disabled it on
    /// an earlier opening.
    /// </summary>
    internal void Reset()
    {
        spriteNo.color = Color.white;
        spriteNo.collider.enabled = true;

        panelReconfirm.SetActive(true);
        if (reconfirmScale!=null)
        {
            reconfirmScale.PlayForward();
        }
        purchaseGemNumber.Reset();
        purchaseGemNumberR.Reset();
        purchaseHolyNumber.Reset();
        purchaseHolyNumberR.Reset();

        C_Invoke(ChargeStoreGuide, 0.2f);
    }

    public void DrawNumber(int _count,int p)
    {
       switch (p)
       {
           case 0:
               purchaseHolyNumber.DrawUINumber(_count);
               break;
           case 1:
               purchaseHolyNumberR.DrawUINumber(_count);
               break;
           case 2:
               purchaseGemNumber.DrawUINumber(_count);
               break;
           case 3:
               purchaseGemNumberR.DrawUINumber(_count);
               break;
           default:
               break;
       }
    }

    void ChargeStoreGuide()
    {
        if (GUIDEInfo.CurrentGuideStep == 3)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(panelReconfirm.transform, GUIDEInfo.GUIDE_MESSAGE[3], reconfirmYesTrans.position + new Vector3(0, -0.2f, 0), true,true);
            spriteNo.color = Color.black;
            spriteNo.collider.enabled = false;
            GUIDEInfo.CurrentGuideStep++;
            Debug.Log("open reconfirm menu 1");
        }
    }

    void Close(object sender,EventArgs e)
    {
        reconfirmScale.PlayReverse();
       // Deactivation waits 0.2 seconds so the reverse scale can play first.
       C_Invoke(DoClose, 0.2f);
    }

    void DoClose()
    {
        panelReconfirm.SetActive(false);
    }
}
