/*
 * A tween-animated tip popup whose text, icon and buttons depend on a TipType. The three-argument
 * Show picks the text object and pooled icon by the type's integer value and toggles buttons and
 * counters in ShowInfo; the action overload records curTipType and stacks purchase, trial or
 * reward handlers on the buttons. A buy runs BuyGoods, which fills four cost options and opens
 * reconfirmController with LeaseGoods as callback; LeaseGoods either records the lease and deducts
 * both currencies or opens a purchase dialog that reruns BuyGoods with curIndex. Hide reverses the
 * tweens and clears close, buy and try handlers, and Reset deactivates the object 0.15 s later.
 */
using UnityEngine;

public class TipOthers : BaseView
{
    /// <summary>
    /// Holds the icon prefabs for one row; ShowIcon picks the row by tip type and the prefab by
    /// item index.
    /// </summary>
    [System.Serializable]
    public class ICONUnit
    {
        public Transform[] ICONTrans;
    }

    public TweenAlpha twAlpha;
    public TweenPosition twPos;

    //日期
    public CBagDateDisplay dateDisplay;
    //数量
    public CUINumber numCount;

    public GameObject btnClose;

    //按钮功能
    //装备
    public GameObject btnEquipt;

    //获取
    public GameObject btnGet;

    //试用
    public GameObject btnTry;

    //购买
    public GameObject btnBuy;

    /// <summary>
    /// Holds one text object per TipType value, indexed by the type's integer; ShowText keeps just
    /// one of them active.
    /// </summary>
    public GameObject[] textGos;
    //当前bagitembutton的内容项
    private int curTextIndex = 0;

    //内容图标信息
    public ICONUnit[] ICONS;
    public Transform iconParent;
    /// <summary>
    /// This is the icon spawned by the latest ShowIcon; Reset despawns it to the pool and nulls it.
    /// </summary>
    private Transform iconTrans;

    //玩家是否打开界面
    private bool isShow;

    //续费时的提示框
    public CPayReconfirm reconfirmController;

    private int selectedReconfirmIndex;

    /// <summary>
    /// Set only by the action overload of Show; BuyGoods, CandelBuy and LeaseGoods branch on it.
    /// </summary>
    private TipType curTipType;

    /// <summary>
    /// Item index of the last event-driven BuyGoods, reused to reopen the reconfirm after the
    /// purchase dialog exits.
    /// </summary>
    private int curIndex;

    /// <summary>
    /// The action passed with T_BuyRide; CandelBuy runs it when the reconfirm closes with a false
    /// flag.
    /// </summary>
    private System.Action onBuyRideFalied;

    private void Awake()
    {
        // Close and get only hide; equip hides and also opens store tab 4.
        QuickAddCBtnPressEvent(btnClose);
        AddCBtnClickEvent(btnClose, Hide);

        QuickAddCBtnPressEvent(btnEquipt);
        AddCBtnClickEvent(btnEquipt, Hide);
        AddCBtnClickEvent(btnEquipt, GotoBag);

        QuickAddCBtnPressEvent(btnGet);
        AddCBtnClickEvent(btnGet, Hide);

        // Commit slot 1 maps to ReconfirmYes, slot 0 to ReconfirmNo, and slots 2 to 5 to
        // DoSelected with 0 to 3.
        reconfirmController.SetOnCommit(ReconfirmYes, 1);
        reconfirmController.SetOnCommit(ReconfirmNo, 0);
        reconfirmController.SetOnCommit(() => DoSelected(0), 2);
        reconfirmController.SetOnCommit(() => DoSelected(1), 3);
        reconfirmController.SetOnCommit(() => DoSelected(2), 4);
        reconfirmController.SetOnCommit(() => DoSelected(3), 5);
    }

    void GotoBag(object sender, System.EventArgs e)
    {
        MarsSingelton<UIManager>.Instance.storeController.OpenTab(4);
    }

    /// <summary>
    /// Argument-free entry, called by TipTask.Show to close this tip before the task tip opens.
    /// </summary>
    public void Hide()
    {
        Hide(this, null);
    }

    void Hide(object sender, System.EventArgs e)
    {

        // The isShow guard turns repeat calls into no-ops, so a close button holding Hide twice
        // (from Awake and from Show) hides only once.
        if (!isShow)
            return;
        isShow = false;
        if (twAlpha != null)
            twAlpha.PlayReverse();
        if (twPos != null)
            twPos.PlayReverse();

        // Deactivation is delayed 0.15 s so the reverse tweens can play first.
        C_Invoke(Reset, 0.15f);

        // Dropping these handlers discards the per-show lambdas of the action overload so they do
        // not pile up; Show re-adds Hide to close.
        ClearCBtnEvent(btnClose);
        ClearCBtnEvent(btnBuy);
        ClearCBtnEvent(btnTry);
    }

    private void Reset()
    {
        dateDisplay.Reset();
        numCount.Reset();

        if (iconTrans != null)
        {
            CTransform.Despawn(iconTrans);
            iconTrans = null;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ShowText and ShowIcon index arrays by the type's integer value, so textGos and ICONS need an
    /// entry for every type shown.
    /// </summary>
    public void Show(TipType _type, int _index, int _count)
    {
        isShow = true;

        ShowText(_type);
        ShowIcon(_type, _index);
        ShowInfo(_type, _count);

        if (twAlpha != null)
            twAlpha.PlayForward();
        if (twPos != null)
            twPos.PlayForward();

        gameObject.SetActive(true);

        //tipwindow按钮点击事件
        QuickAddCBtnPressEvent(btnClose);
        AddCBtnClickEvent(btnClose, Hide);
    }

    /// <summary>
    /// Each case first calls the three-argument Show, then layers its own handlers on the buttons;
    /// the buy and trial cases clear their target button first. Gun cases need a valid _gunIndex,
    /// since it selects the icon prefab.
    /// </summary>
    public void Show(TipType _type, System.Action _action, int _gunIndex = -1)
    {
        curTipType = _type;
        switch (_type)
        {
            // Close runs _action, clears pets and raises onHideRideBtn; buy hides the tip and
            // calls BuyGoods with item index 6, whose cost lookup uses 6 + 1001 = 1007.
            case TipType.T_BuyRide:
                MarsSingelton<GameInfo>.Instance.IsTryRide = false;
                onBuyRideFalied = _action;
                Show(_type, 0, 0);

                ClearCBtnEvent(btnBuy);


                QuickAddCBtnPressEvent(btnBuy);
                AddCBtnClickEvent(btnBuy, Hide);

                AddCBtnClickEvent(btnClose, (a, b) =>
                {
                    if (_action != null)
                        _action ();
                    MarsSingelton<PetManager>.Instance.ClearPets();
                    if (MarsSingelton<UIManager>.Instance.onHideRideBtn != null)
                        MarsSingelton<UIManager>.Instance.onHideRideBtn();
                });

                AddCBtnClickEvent(btnBuy, BuyGoods, new EventArgsDefine.IntArgs()
                {
                    intArgs = 6
                });
                break;

            // Input is ignored and the game UI is hidden while the tip is open; both close and buy
            // restore the fight UI and input, and close also re-equips CurUsedGunIndex.
            case TipType.T_BuyGun:
                MarsSingelton<InputController>.Instance.IgnoreController(true);
                MarsSingelton<UIManager>.Instance.OutoAllGameUI();

                MarsSingelton<GameInfo>.Instance.IsTryGun = false;
                Show(_type, _gunIndex, 0);

                ClearCBtnEvent(btnBuy);

                QuickAddCBtnPressEvent(btnBuy);
                AddCBtnClickEvent(btnBuy, Hide);
                AddCBtnClickEvent(btnClose, (a, b) =>
                {
                    if (_action != null)
                        _action ();
                    MarsSingelton<UIManager>.Instance.IntoFightUI();
                    MarsSingelton<GameInfo>.Instance.SetUpGun(MarsSingelton<GameInfo>.Instance.CurUsedGunIndex);
                    MarsSingelton<InputController>.Instance.IgnoreController(false);
                });
                AddCBtnClickEvent(btnBuy, (a, b) =>
                {
                    if (_action != null)
                        _action ();
                    MarsSingelton<UIManager>.Instance.IntoFightUI();
                    MarsSingelton<InputController>.Instance.IgnoreController(false);
                });
                // TryGunIndex is read when the handler is added, not at click time.
                AddCBtnClickEvent(btnBuy, BuyGoods, new EventArgsDefine.IntArgs()
                {
                    intArgs =  MarsSingelton<GameInfo>.Instance.TryGunIndex
                });
                break;

            // _action is called without a null check in both handlers, so it must be non-null
            // here; try sets IsTryRide and close clears it.
            case TipType.T_TryRide:
                Show(_type, 0, 0);

                ClearCBtnEvent(btnTry);

                QuickAddCBtnPressEvent(btnTry);
                AddCBtnClickEvent(btnTry, (a, b) =>
                {
                    _action();
                    MarsSingelton<GameInfo>.Instance.IsTryRide = true;
                });

                AddCBtnClickEvent(btnTry, Hide);

                AddCBtnClickEvent(btnClose, (a, b) =>
                {
                    _action();
                    MarsSingelton<GameInfo>.Instance.IsTryRide = false;
                });

                break;
            case TipType.T_TryGun:
                MarsSingelton<UIManager>.Instance.OutoAllGameUI();
                MarsSingelton<InputController>.Instance.IgnoreController(true);
                Show(_type, _gunIndex, 0);
                CDebug.Log.Message("Try Gun");
                // Remembers the role's current gun so that the buy-gun close path and CandelBuy
                // can re-equip it later.
                MarsSingelton<GameInfo>.Instance.CurUsedGunIndex = MarsSingelton<DataManager>.Instance.RoleCurrentGunIndex;

                ClearCBtnEvent(btnTry);
                QuickAddCBtnPressEvent(btnTry);
                AddCBtnClickEvent(btnTry, (a, b) =>
                {
                    MarsSingelton<GameInfo>.Instance.IsTryGun = true;
                    _action();

                    MarsSingelton<UIManager>.Instance.IntoFightUI();
                    MarsSingelton<InputController>.Instance.IgnoreController(false);
                });

                AddCBtnClickEvent(btnTry, Hide);
                AddCBtnClickEvent(btnClose, (a, b) =>
                {
                    MarsSingelton<GameInfo>.Instance.IsTryGun = false;
                    _action();
                    MarsSingelton<UIManager>.Instance.IntoFightUI();
                    MarsSingelton<InputController>.Instance.IgnoreController(false);
                });
                break;
            // The three rank-reward cases differ only in the award index and in the bonus added
            // when c is true.
            case TipType.T_First:
                Show(_type, 0, 0);

                QuickAddCBtnPressEvent(btnGet);
                AddCBtnClickEvent(btnGet, Hide);

                // The reward is granted on press down (release sends OnPress too), not click: rank award 0 plus 10 gems.
                AddCbtnPressEvent(btnGet, (a, b, c) =>
                {
                    MarsSingelton<DataManager>.Instance.GetRankAward(0);
                    if (c) MarsSingelton<GameRecord>.Instance.GemCount += 10;
                });

                break;
            case TipType.T_Second:
                Show(_type, 0, 0);

                QuickAddCBtnPressEvent(btnGet);
                AddCBtnClickEvent(btnGet, Hide);

                // Award 1, plus 5 gems when c is true.
                AddCbtnPressEvent(btnGet, (a, b, c) =>
                {
                    MarsSingelton<DataManager>.Instance.GetRankAward(1);
                    if (c) MarsSingelton<GameRecord>.Instance.GemCount += 5;
                });

                break;
            case TipType.T_Third:
                Show(_type, 0, 0);

                QuickAddCBtnPressEvent(btnGet);
                AddCBtnClickEvent(btnGet, Hide);
                // Award 2, plus 20 holy when c is true.
                AddCbtnPressEvent(btnGet, (a, b, c) =>
                {
                    MarsSingelton<DataManager>.Instance.GetRankAward(2);
                    if (c) MarsSingelton<GameRecord>.Instance.HolyCount += 20;
                });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Every optional control is hidden first, so each type shows only what its case turns on;
    /// T_LessGem and unlisted types show none.
    /// </summary>
    private void ShowInfo(TipType _type, int _num)
    {
        //按钮
        btnEquipt.SetActive(false);
        btnGet.SetActive(false);
        btnTry.SetActive(false);
        btnBuy.SetActive(false);

        //时间
        dateDisplay.gameObject.SetActive(false);
        //数量
        numCount.gameObject.SetActive(false);

        switch (_type)
        {
            case TipType.T_Holy:
            case TipType.T_Gem:
                numCount.gameObject.SetActive(true);
                numCount.DrawUINumber(_num);
                break;
            // The date appears only for a positive _num: Show(T_Gun, i, 0) shows equip with no
            // date, while _num 30 passes 30 to ShowDate.
            case TipType.T_Gun:
            case TipType.T_Pet:
                btnEquipt.SetActive(true);

                if (_num > 0)
                {
                    dateDisplay.gameObject.SetActive(true);
                    dateDisplay.ShowDate(_num);
                }
                else
                {
                    dateDisplay.gameObject.SetActive(false);
                }
                break;
            case TipType.T_Mask:
                btnEquipt.SetActive(true);
                break;
            case TipType.T_LessGem:
                break;
            case TipType.T_BuyRide:
            case TipType.T_BuyGun:
                btnBuy.SetActive(true);
                break;
            case TipType.T_TryRide:
            case TipType.T_TryGun:
                btnTry.SetActive(true);
                break;
            case TipType.T_First:
            case TipType.T_Second:
            case TipType.T_Third:
                btnGet.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void ShowIcon(TipType _type, int _index)
    {
        // Gun buy and trial tips share icon row 2, so T_BuyGun with _gunIndex 3 spawns
        // ICONS[2].ICONTrans[3].
        int index = (int)_type;
        if (_type == TipType.T_TryGun || _type == TipType.T_BuyGun)
        {
            index = 2;
        }
        
        // The icon is spawned from the game manager's pool under iconParent; local position and
        // scale are then reset so it sits at the parent's origin at unit scale.
        iconTrans = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, ICONS[index].ICONTrans[_index], Vector3.zero,
            Quaternion.identity, iconParent);

        iconTrans.localPosition = Vector3.zero;
        iconTrans.localScale = Vector3.one;
    }


    private void ShowText(TipType _type)
    {
        int index = (int)_type;

        CDebug.Log.Message("cur text index " + curTextIndex);

        // curTextIndex starts at 0, so the first call deactivates textGos[0] before activating the
        // new one.
        textGos[curTextIndex].SetActive(false);

        curTextIndex = index;
        CDebug.Log.Message("cur text index " + curTextIndex);

        textGos[curTextIndex].SetActive(true);
    }

    /// <summary>
    /// The event args must be IntArgs carrying the item index. Each item has four cost options,
    /// copied from the gun lease cost or from the pet lease cost at index + 1001; other tip types
    /// leave the options as constructed. The reconfirm gets LeaseGoods as its callback and a flag
    /// that tells gun from ride.
    /// </summary>
    void BuyGoods(object sender, System.EventArgs e)
    {
        if (e == null)
        {
            CDebug.Log.Message(" e is null");
        }
        int count = (e as EventArgsDefine.IntArgs).intArgs;
        curIndex = count;
        EventArgsDefine.GoodsArgs goodsArgs = new EventArgsDefine.GoodsArgs();
        for (int i = 0; i < 4; i++)
        {
            switch (curTipType)
            {
                case TipType.T_BuyGun:
                    goodsArgs.holycount[i] = MarsSingelton<DataManager>.Instance.GetGunLeaseCost(count).holycount[i];
                    goodsArgs.gemcount[i] = MarsSingelton<DataManager>.Instance.GetGunLeaseCost(count).gemcount[i];
                    break;
                case TipType.T_BuyRide:
                    goodsArgs.holycount[i] = MarsSingelton<DataManager>.Instance.GetPetLeaseCost(count + 1001).holycount[i];
                    goodsArgs.gemcount[i] = MarsSingelton<DataManager>.Instance.GetPetLeaseCost(count + 1001).gemcount[i];
                    break;
                default:
                    break;
            }
        }
        reconfirmController.Open(count, LeaseGoods, goodsArgs, curTipType == TipType.T_BuyGun);
        // Removing then adding keeps CandelBuy subscribed once however often the reconfirm
        // reopens; removing an absent delegate does nothing.
        reconfirmController.onClose -= CandelBuy;
        reconfirmController.onClose += CandelBuy;
    }

    /// <summary>
    /// Same as the event version but leaves curIndex unchanged; the purchase dialog's exit callback
    /// uses it to reopen the reconfirm.
    /// </summary>
    private void BuyGoods(int _index)
    {
        EventArgsDefine.GoodsArgs goodsArgs = new EventArgsDefine.GoodsArgs();
        for (int i = 0; i < 4; i++)
        {
            switch (curTipType)
            {
                case TipType.T_BuyGun:
                    goodsArgs.holycount[i] = MarsSingelton<DataManager>.Instance.GetGunLeaseCost(_index).holycount[i];
                    goodsArgs.gemcount[i] = MarsSingelton<DataManager>.Instance.GetGunLeaseCost(_index).gemcount[i];
                    break;
                case TipType.T_BuyRide:
                    goodsArgs.holycount[i] = MarsSingelton<DataManager>.Instance.GetPetLeaseCost(_index + 1001).holycount[i];
                    goodsArgs.gemcount[i] = MarsSingelton<DataManager>.Instance.GetPetLeaseCost(_index + 1001).gemcount[i];
                    break;
                default:
                    break;
            }
        }
        reconfirmController.Open(_index, LeaseGoods, goodsArgs, curTipType == TipType.T_BuyGun);
        reconfirmController.onClose -= CandelBuy;
        reconfirmController.onClose += CandelBuy;
    }

    /// <summary>
    /// Acts only when the flag is false: a gun purchase re-equips CurUsedGunIndex, and a ride
    /// purchase runs onBuyRideFalied, clears pets and hides the ride button.
    /// </summary>
    private void CandelBuy(bool _isCancel)
    {
        if(!_isCancel)
        {
            switch (curTipType)
            {
                case TipType.T_BuyGun:
                    //设置玩家的武器
                    MarsSingelton<GameInfo>.Instance.SetUpGun(MarsSingelton<GameInfo>.Instance.CurUsedGunIndex);
                    break;
                case TipType.T_BuyRide:
                    if (onBuyRideFalied != null)
                        onBuyRideFalied();
                    MarsSingelton<PetManager>.Instance.ClearPets();
                    if (MarsSingelton<UIManager>.Instance.onHideRideBtn != null)
                        MarsSingelton<UIManager>.Instance.onHideRideBtn();
                    break;
            }
        }
    }

    /// <summary>
    /// The reconfirm calls this with the item index, its four-option costs and the chosen option.
    /// An option is affordable only when both its holy and gem costs are within the balances; for
    /// example, 0 holy and 30 gems against a balance of 25 gems goes to the purchase dialog.
    /// </summary>
    private void LeaseGoods(int _index, EventArgsDefine.GoodsArgs e, int _selected)
    {
        if (e.holycount[_selected] <= MarsSingelton<DataManager>.Instance.GetHolyCount() && e.gemcount[_selected] <= MarsSingelton<DataManager>.Instance.GetGemCount())
        {
            //购买物品时按选项增加天数：依次为2、8、31
            //玩家选中最后一个选项时增加天数为-1，代表永久
            int addDay = 0;

            // Options 0 to 3 map to the day counts; any other value leaves addDay at 0.
            switch (_selected)
            {
                case 0:
                    addDay = 2;
                    break;
                case 1:
                    addDay = 8;
                    break;
                case 2:
                    addDay = 31;
                    break;
                case 3:
                    addDay = -1;
                    break;
            }
            // ExcutePurchase charges the store's counts, which are read from the role first.
            MarsSingelton<UIManager>.Instance.storeController.RefreshDisplay();
            switch (curTipType)
            {
                case TipType.T_BuyGun:
                    CDebug.Log.Message(e.holycount[_selected] + "   " +e.gemcount[_selected]);

                    // A negative level gets one UpgradeGunLevel call before the lease is recorded.
                    if (MarsSingelton<DataManager>.Instance.GetRoleGunLevel(_index) < 0)
                    {
                        MarsSingelton<DataManager>.Instance.UpgradeGunLevel(_index);
                    }


                    MarsSingelton<DataManager>.Instance.SetRoleGunIsLeased(_index, true, addDay);
                    // Both role balances drop by the option's costs before the store's
                    // ExcutePurchase receives the same amounts.
                    MarsSingelton<DataManager>.Instance.RoleHolyCount -= e.holycount[_selected];
                    MarsSingelton<DataManager>.Instance.RoleGemCount -= e.gemcount[_selected];
                    MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(e.holycount[_selected], e.gemcount[_selected]);
                    break;
                case TipType.T_BuyRide:

                    // The ride path calls Reborn on the role's system before the pet level check
                    // and the lease.
                    MarsSingelton<GameInfo>.Instance.role.m_System.Reborn();
                    if (MarsSingelton<DataManager>.Instance.GetRolePetLevel(_index) < 0)
                    {
                        MarsSingelton<DataManager>.Instance.UpgradePetLevel(_index);
                    }
                    MarsSingelton<DataManager>.Instance.SetRolePetIsLeased(_index, true, addDay);
                    MarsSingelton<DataManager>.Instance.RoleHolyCount -= e.holycount[_selected];
                    MarsSingelton<DataManager>.Instance.RoleGemCount -= e.gemcount[_selected];
                    MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(e.holycount[_selected], e.gemcount[_selected]);
                    break;
                default:
                    break;
            }

            CDebug.Log.Message("add days : " + addDay + "  Gun Index is " + _index);
        }
        else
        {
            // 这里提示余额不足
            MarsSingelton<UIManager>.Instance.OpenPurchaceWithExitEvent(() =>
            {
                // When the purchase dialog exits, the reconfirm reopens for the same item through
                // curIndex.
                BuyGoods(curIndex);
            });
        }
    }

    #region 延时续费确认回调
    private void ReconfirmYes()
    {
    }

    private void ReconfirmNo()
    {
        //do nothing
    }

    private void DoSelected(int _index)
    {
        selectedReconfirmIndex = _index;
    }

    #endregion

}
