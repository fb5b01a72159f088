/*
 * A ride button sends every click to GameCenter.EnableRide, and UIManager drives its cooldown and
 * clickability through callbacks registered in Awake. EnableBtn(false) blocks clicks and refills
 * the cooldown sprite. While the button is disabled, SetCD writes the incoming progress to the
 * sprite. Once EnableBtn(true) runs, further progress values are ignored until the button is
 * disabled again.
 */
using UnityEngine;

public class CBtnRide : BaseView {

    public UISprite CDSprite;
    public TweenAlpha taMask;
    public GameObject btnShark;
    public GameObject btnMonster;

    GameObject curBtn;
    bool isEnable;

	GameObject btnGo;

    void Awake()
    {
        btnGo = gameObject ;

        QuickAddCBtnPressEvent(btnGo);
        EventArgsDefine.IntArgs args = new EventArgsDefine.IntArgs();
        args.intArgs = 0;
        // The argument is always 0, and OnRide's switch does nothing with it, so every click ends
        // in EnableRide.
        AddCBtnClickEvent(btnGo, OnRide, args);

        isEnable = false;
        MarsSingelton<UIManager>.Instance.RegisterRideCDEvent(SetCD);
        MarsSingelton<UIManager>.Instance.RegisterRideEnableBtnEvent(EnableBtn);
        MarsSingelton<UIManager>.Instance.onHideRideBtn = HideBtn;
    }

    void OnRide(object sender, System.EventArgs e)
    {
        int key = ((EventArgsDefine.IntArgs)e).intArgs;
        switch (key)
        {
            case 0: break;
            case 1: break;
            default: break;
        }
        MarsSingelton<GameCenter>.Instance.EnableRide();
    }

    public void HideBtn()
    {
        btnGo.SetActive(false);
    }


    /// <summary>
    /// 0 shows the monster icon and 1 the shark. Any other value leaves both icons and curBtn as
    /// they were, but the button is still disabled.
    /// </summary>
    public void ActiveBtn(int _type)
    {
        switch (_type)
        {
            case 0:
                btnMonster.SetActive(true);
                btnShark.SetActive(false);
                curBtn = btnMonster;
                break;
            case 1:
                btnMonster.SetActive(false);
                btnShark.SetActive(true);
                curBtn = btnShark;
                break;
            default: break;
        }
        EnableBtn(false);
    }

    public void EnableBtn(bool _isEnable)
    {
        isEnable = _isEnable;
        // The collider is what receives clicks, so turning it off makes the button unclickable
        // during cooldown.
        btnGo.collider.enabled = _isEnable;
        if (!_isEnable)
        {
            ResetCD();
        }
        else
        {
            taMask.PlayForward();
        }
    }

    public void SetCD(float _progress)
    {
        // Once enabled, progress updates are dropped so the fill stays where it was left.
        if (isEnable)
            return;

        CDSprite.fillAmount = _progress;
    }

    public void ResetCD()
    {
        CDSprite.fillAmount = 1;
    }
}
