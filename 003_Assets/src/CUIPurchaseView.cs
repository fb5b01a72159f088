/*
 * Runs the store screen where players buy gems with real payments and trade gems for holy water.
 * Awake binds each gem and holy button, giving each its array position as an IntArgs. A gem
 * purchase stores the pending amount in gemCount, shows coverGO and calls Payment.Pay; the result
 * callback hides the cover and, on success, credits gemCount. A holy purchase opens reconfirmView
 * with an action that spends gems at ten holy water per gem.
 */
using UnityEngine;
using System;

public class CUIPurchaseView : BaseView
{
    public GameObject btnClose;
    public GameObject[] btnAddHolys;
    public GameObject[] btnAddGems;
    public CPurchaseHolyReconfirm reconfirmView;

    public GameObject coverGO;

    /// <summary>
    /// Amount credited when the pending payment reports success; each AddGem call overwrites it.
    /// </summary>
    int gemCount;
    public void Awake()
    {
        QuickAddCBtnPressEvent(btnClose);
        for (int i = 0; i < btnAddHolys.Length; i++)
        {
            QuickAddCBtnPressEvent(btnAddHolys[i]);
            EventArgsDefine.IntArgs _e = new  EventArgsDefine.IntArgs();
            _e.intArgs = i;
            AddCBtnClickEvent(btnAddHolys[i],AddHoly, _e);
        }
        for (int i = 0; i < btnAddGems.Length; i++)
        {
            QuickAddCBtnPressEvent(btnAddGems[i]);
            EventArgsDefine.IntArgs _e = new  EventArgsDefine.IntArgs();
            _e.intArgs = i;
            AddCBtnClickEvent(btnAddGems[i],AddGem, _e);
        }
        AddCBtnClickEvent(btnClose, Close, null);
    }

    private void AddGem(System.Object sender, EventArgs e)
    {
        int _index = (e as EventArgsDefine.IntArgs).intArgs;
        coverGO.SetActive(true);
        // Indexes 0 to 5 map to 10, 30, 60, 200, 580 and 880 gems, each with its own product id;
        // other indexes leave coverGO shown with no payment started.
        switch (_index)
        {
            case 0:
                gemCount =10;
                Payment.Pay("com.norvivex.crazydoctor.TOOL1", AddGems);
                break;
            case 1:
                gemCount = 30;
                Payment.Pay("com.norvivex.crazydoctor.TOOL2", AddGems);
                break;
            case 2:
                gemCount =60;
                Payment.Pay("com.norvivex.crazydoctor.TOOL3", AddGems);
                break;
            case 3:
                gemCount = 200;
                Payment.Pay("com.norvivex.crazydoctor.TOOL4", AddGems);
                break;
            case 4:
                gemCount = 580;
                Payment.Pay("com.norvivex.crazydoctor.TOOL5", AddGems);
                break;
            case 5:
                gemCount = 880;
                Payment.Pay("com.norvivex.crazydoctor.TOOL6", AddGems);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Payment result callback: a failed payment only hides the cover.
    /// </summary>
    void AddGems(bool _isSucceed)
    {
        coverGO.SetActive(false);
        if (_isSucceed)
        {
            AddGems(gemCount);
        }
    }

    #region 添加钻石

    /// <summary>
    /// Credits gems to DataManager, refreshes the store display and shows a gem tip with the
    /// amount.
    /// </summary>
    void AddGems(int _count)
    {
        coverGO.SetActive(false);
        MarsSingelton<DataManager>.Instance.RoleGemCount += _count;
        MarsSingelton<UIManager>.Instance.storeController.RefreshDisplay();
        MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_Gem, 0, _count);
    }

    #endregion
    
    #region 添加圣水
    /// <summary>
    /// 用钻石兑换圣水
    /// </summary>
    /// <param name="_gemCount">钻石数</param>
    /// <returns>兑换是否成功,false则为钻石不足</returns>
    bool ChangeGemToHoly(int _gemCount)
    {
        int _lackGemCount = 0;
        if (MarsSingelton<DataManager>.Instance.RoleGemCount >= _gemCount)
        {
			MarsSingelton<DataManager>.Instance.RoleGemCount -= _gemCount;
			// One gem buys ten holy water, so 60 gems add 600.
			MarsSingelton<DataManager>.Instance.RoleHolyCount += _gemCount*10;
            MarsSingelton<UIManager>.Instance.storeController.RefreshDisplay();
			MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_Holy, 0, _gemCount*10);
            return true;
        }
        else
        {
            // Example: a 30-gem trade while holding 20 gems shows a missing-gems tip of 10 and
            // changes no balance.
            _lackGemCount = _gemCount - MarsSingelton<DataManager>.Instance.RoleGemCount;
            MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_LessGem, 0, _lackGemCount); 
            return false;
        }
    }
    void AddHoly(object sender, EventArgs e)
    {
        int _index = (e as EventArgsDefine.IntArgs).intArgs;
        // Uses the same index-to-gem table as AddGem; the trade only runs when the reconfirm view
        // invokes the action, and its result is discarded.
        switch (_index)
        {
        case 0:
			reconfirmView.OpenView (() => {ChangeGemToHoly(10);});
            break;
        case 1:
			reconfirmView.OpenView (() => {ChangeGemToHoly(30);});
            break;
        case 2:
			reconfirmView.OpenView (() => {ChangeGemToHoly(60);});
            break;
        case 3:
			reconfirmView.OpenView (() => {ChangeGemToHoly(200);});
            break;
        case 4:
			reconfirmView.OpenView (() => {ChangeGemToHoly(580);});
            break;
        case 5:
			reconfirmView.OpenView (() => {ChangeGemToHoly(880);});
            break;
        default:
            break;
        }
    }
    #endregion
    void Close(object sender, EventArgs e)
    {
        // Closing goes through UIManager rather than hiding this object directly.
        MarsSingelton<UIManager>.Instance.ClosePurchaseMenu();
    }
}
