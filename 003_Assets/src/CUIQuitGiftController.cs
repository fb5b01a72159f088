/*
 * Shows a gift offer that freezes the game while it is open and hides itself when the buy,
 * next-time or close button is clicked. Buying goes through Payment, whose cancel and fail events
 * and success callback restore the time scale. A successful purchase grants currencies and gun 5,
 * then saves.
 */
using UnityEngine;
using System.Collections;

public class CUIQuitGiftController : BaseView {
    
    public GameObject btnNextTime;
    public GameObject btnBuy;
    public GameObject btnClose;
    public TweenScale twscale;

    bool isPause = false;

    private System.Action _onGetGift;

    /// <summary>
    /// Wires the press feedback and click handlers once for each instance.
    /// </summary>
    void Awake()
    {
        QuickAddCBtnPressEvent(btnBuy);
        QuickAddCBtnPressEvent(btnNextTime);
        QuickAddCBtnPressEvent(btnClose);
        AddCBtnClickEvent(btnNextTime,  NextTime, null);
        AddCBtnClickEvent(btnBuy,  BuyGift, null);       
        AddCBtnClickEvent(btnClose,  Cancel, null);
    }

    void Cancel(object sender, System.EventArgs e)
    {
        Time.timeScale = 1;
        StartCoroutine(HandleHide(true));	
    }

    public void OpenView(System.Action _event)
    {
        _onGetGift = _event;
        gameObject.SetActive(true);
        // isPause records whether time was already stopped before this view froze it.
        if(Time.timeScale == 0)
            isPause = true;
        else
            isPause = false;
        Time.timeScale = 0;
        twscale.PlayForward();
    }

    void BuyGift(object sender, System.EventArgs e)
    {
        // OnResume is subscribed for each purchase and removes itself, so handlers do not pile up
        // over repeated attempts.
        Payment.OnCancelPay += OnResume;
        Payment.OnFailedPay += OnResume;
        Payment.Pay("com.norvivex.crazydoctor.TOOL7", OnGetGift);
        StartCoroutine(HandleHide(true));
    }

    void OnResume()
    {
        Time.timeScale = 1;
        Payment.OnCancelPay -= OnResume;
        Payment.OnFailedPay -= OnResume;
    }

    void OnGetGift(bool _isSucceed)
    {
        if(_isSucceed)
        {          		
            if (_onGetGift != null)
                _onGetGift();
            OnResume();
            // Grants 180 holy and 220 gems. Gun 5 is upgraded only when its level is below 0, then
            // marked as leased with 10.
            MarsSingelton<DataManager>.Instance.RoleHolyCount += 180;
            MarsSingelton<DataManager>.Instance.RoleGemCount += 220;
            int _index = MarsSingelton<DataManager>.Instance.GetRoleGunLevel(5);
            if (_index < 0)
            {
                MarsSingelton<DataManager>.Instance.UpgradeGunLevel(5);
            }
            MarsSingelton<DataManager>.Instance.SetRoleGunIsLeased(5, true, 10);

            MarsSingelton<DataManager>.Instance.BuyGift();
            
            MarsSingelton<DataManager>.Instance.SaveCharacterData();
        }
    }

    void NextTime(object sender, System.EventArgs e)
    {
		MarsSingelton<EgamePay>.Instance.ExitGame();
        StartCoroutine(HandleHide(false));
    }


    /// <summary>
    /// Waits 0.15 seconds of real time, because Time.timeScale is 0 while the view is open and that
    /// stops scaled time. The close and buy paths also call QuitExitMenu.
    /// </summary>
    IEnumerator HandleHide(bool isCancel)
    {
        twscale.PlayReverse();
        float _time = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - _time < 0.15f)
            yield return null;
        gameObject.SetActive(false);
        if (isCancel)
            MarsSingelton<GameManager>.Instance.QuitExitMenu();
    }
}
