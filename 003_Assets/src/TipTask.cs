/*
 * A task tip that closes the other tip, then fades and slides in on Show. Close and get both
 * reverse the tweens and deactivate the object after 0.15 s; get also opens the task menu.
 */
using UnityEngine;

public class TipTask : BaseView
{
    public TweenAlpha twAlpha;
    public TweenPosition twPos;

    public GameObject btnClose;
    public GameObject btnGet;

    void Awake()
    {
        QuickAddCBtnPressEvent(btnClose);
        QuickAddCBtnPressEvent(btnGet);
        AddCBtnClickEvent(btnClose, Hide);
        AddCBtnClickEvent(btnGet, Hide);
        AddCBtnClickEvent(btnGet, GotoTask);
    }


    public void Show()
    {
        MarsSingelton<CUITipController>.Instance.tipOthers.Hide();
        gameObject.SetActive(true);
        twAlpha.PlayForward();
        twPos.PlayForward();
    }

    void Hide(object sender, System.EventArgs e)
    {
        twAlpha.PlayReverse();
        twPos.PlayReverse();
        // Deactivation waits so the reverse tweens can play.
        C_Invoke(DoHide, 0.15f);
    }

    void DoHide()
    {
        gameObject.SetActive(false);
    }

    void GotoTask(object sender, System.EventArgs e)
    {
        MarsSingelton<UIManager>.Instance.OpenTaskMenu();
    }
}
