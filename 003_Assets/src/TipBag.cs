/*
 * Shows a popup when the current gun has exactly one lease day left, or else when the selected pet
 * does, and offers to renew it. DoTip checks the gun first and falls back to TipPet; each sets
 * tipStep before DoShow spawns the icon, plays the tweens forward and binds the buy button. A buy
 * click hides the popup and runs BuyGoods, which gathers four lease-tier prices and opens the
 * reconfirm dialog with LeaseGoods as its callback. LeaseGoods extends the lease and deducts the
 * price when both currencies suffice, and otherwise opens the purchase menu. Hide reverses the
 * tweens, then DoHide unbinds the buy button, deactivates the popup and despawns the icon.
 */
using System;
using CDebug;
using UnityEngine;

public class TipBag : BaseView
{
    [Serializable]
    public class ICONUnit
    {
        /// <summary>
        /// Indexed by gun or pet index; DoShow reads guns from ICONS[0] and pets from ICONS[1].
        /// </summary>
        public Transform[] ICONTrans;
    }

    public CPayReconfirm reconfirmController;

    public TweenAlpha twAlpha;
    public TweenPosition twPos;

    public GameObject btnClose;
    public GameObject btnBuy;
    public ICONUnit[] ICONS;
    public Transform iconParent;
    private Transform iconTrans;

    /// <summary>
    /// Set to 0–3 by DoSelected through reconfirm commit slots 2–5, but nothing in this class reads
    /// it.
    /// </summary>
    private int selectedReconfirmIndex;
    /// <summary>
    /// Chooses the price table in BuyGoods and the lease setter in LeaseGoods, so it must keep the
    /// value set when the tip was shown.
    /// </summary>
    private int tipStep;//0 gun 1 pet

    private void Awake()
    {
        QuickAddCBtnPressEvent(btnClose);
        AddCBtnClickEvent(btnClose, Hide);
        QuickAddCBtnPressEvent(btnBuy);
        // Commit slot 1 maps to yes and slot 0 to no, while slots 2 to 5 select tiers 0 to 3.
        reconfirmController.SetOnCommit(ReconfirmYes, 1);
        reconfirmController.SetOnCommit(ReconfirmNo, 0);
        reconfirmController.SetOnCommit(() => DoSelected(0), 2);
        reconfirmController.SetOnCommit(() => DoSelected(1), 3);
        reconfirmController.SetOnCommit(() => DoSelected(2), 4);
        reconfirmController.SetOnCommit(() => DoSelected(3), 5);
    }

    public void DoTip()
    {
        tipStep = 0;
        int gunIndex = MarsSingelton<DataManager>.Instance.GetCurrentGunIndex();
        // Only a gun with exactly one day left triggers the gun tip; any other count moves on to
        // the pet check.
        if (MarsSingelton<DataManager>.Instance.GetRoleGunLeaseDays(gunIndex) == 1)
            DoShow(TipType.T_Gun, gunIndex);
        else
            TipPet();
    }


    private void ReconfirmYes()
    {

    }

    private void ReconfirmNo()
    {

    }

    private void DoSelected(int _index)
    {
        selectedReconfirmIndex = _index;
    }

    private void BuyGoods(object sender, EventArgs e)
    {
        if (e == null)
            Log.Message(" e is null");
        int Gun2BuyIndex = (e as EventArgsDefine.IntArgs).intArgs;
        EventArgsDefine.GoodsArgs goodsArgs = new EventArgsDefine.GoodsArgs();
        // Fills four entries, one per lease tier, which line up with _selected 0–3 in LeaseGoods.
        for (int i = 0; i < 4; i++)
        {
            switch (tipStep)
            {
                case 0:
                    goodsArgs.holycount[i] = MarsSingelton<DataManager>.Instance.GetGunLeaseCost(Gun2BuyIndex).holycount[i];
                    goodsArgs.gemcount[i] = MarsSingelton<DataManager>.Instance.GetGunLeaseCost(Gun2BuyIndex).gemcount[i];
                    break;
                case 1:
                    // Pet prices are keyed by index plus 1001, so pet index 2 looks up cost 1003.
                    goodsArgs.holycount[i] = MarsSingelton<DataManager>.Instance.GetPetLeaseCost(Gun2BuyIndex + 1001).holycount[i];
                    goodsArgs.gemcount[i] = MarsSingelton<DataManager>.Instance.GetPetLeaseCost(Gun2BuyIndex + 1001).gemcount[i];
                    break;
                default:
                    break;
            }

        }
        // The last argument is true for a gun tip and false for a pet tip.
        reconfirmController.Open(Gun2BuyIndex, LeaseGoods, goodsArgs, tipStep == 0);
    }

    private void Hide(object sender, EventArgs e)
    {
        twAlpha.PlayReverse();
        twPos.PlayReverse();
        // The 0.15 s delay lets the reversed tweens play before DoHide deactivates the popup.
        C_Invoke(DoHide, 0.15f);
    }

    private void DoHide()
    {
        // Clearing the click handlers stops the pair that DoShow adds on each show from stacking
        // up across shows.
        RemoveCBtnEvent(btnBuy, UIEventTriggerType.OnClick);
        gameObject.SetActive(false);
        CTransform.Despawn(iconTrans);
    }

    private void TipPet()
    {
        tipStep = 1;
        int petIndex = MarsSingelton<DataManager>.Instance.GetRoleSelectPetIndex();
        // A pet index of -1 means no pet is selected, so no tip is shown.
        if (petIndex != -1 && MarsSingelton<DataManager>.Instance.GetRolePetLeaseDays(petIndex) == 1)
            DoShow(TipType.T_Pet, petIndex);
    }

    private void DoShow(TipType _type, int _index)
    {
        switch (_type)
        {
            case TipType.T_Gun:
                iconTrans = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, ICONS[0].ICONTrans[_index], Vector3.zero, Quaternion.identity, iconParent);
                break;
            case TipType.T_Pet:
                iconTrans = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, ICONS[1].ICONTrans[_index], Vector3.zero, Quaternion.identity, iconParent);
                break;
            default:
                break;
        }
        // Resets the spawned icon to sit centred and unscaled under iconParent.
        iconTrans.localPosition = Vector3.zero;
        iconTrans.localScale = Vector3.one;
        gameObject.SetActive(true);
        twAlpha.PlayForward();
        twPos.PlayForward();
        EventArgsDefine.IntArgs TipGunindex = new EventArgsDefine.IntArgs();
        TipGunindex.intArgs = _index;
        // One buy click both starts the hide and opens the reconfirm dialog for this index.
        AddCBtnClickEvent(btnBuy, Hide);
        AddCBtnClickEvent(btnBuy, BuyGoods, TipGunindex);
    }

    private void LeaseGoods(int _index, EventArgsDefine.GoodsArgs e, int _selected)
    {
        // A tier is leased only if the role's holy and gem counts each cover that tier's price.
        if (e.holycount[_selected] <= MarsSingelton<DataManager>.Instance.GetHolyCount() && e.gemcount[_selected] <= MarsSingelton<DataManager>.Instance.GetGemCount())
        {
            int addCount = 0;
            // Tiers 0, 1 and 2 add 2, 8 and 31 days, and tier 3 passes -1 to the lease setter.
            switch (_selected)//租期
            {
                case 0:
                    addCount = 2;
                    break;
                case 1:
                    addCount = 8;
                    break;
                case 2:
                    addCount = 31;
                    break;
                case 3:
                    addCount = -1;
                    break;
                default:
                    break;
            }
            // ExcutePurchase charges the store's counts, which are read from the role first.
            MarsSingelton<UIManager>.Instance.storeController.RefreshDisplay();
            switch (tipStep)
            {
                case 0:
                    Log.Message(e.holycount[_selected] + "   " + e.gemcount[_selected]);
                    MarsSingelton<DataManager>.Instance.SetRoleGunIsLeased(_index, true, addCount);
                    // The price is taken off the role's counts here and is also passed on to
                    // ExcutePurchase.
                    MarsSingelton<DataManager>.Instance.RoleHolyCount -= e.holycount[_selected];
                    MarsSingelton<DataManager>.Instance.RoleGemCount -= e.gemcount[_selected];
                    MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(e.holycount[_selected], e.gemcount[_selected]);
                    break;
                case 1:
                    MarsSingelton<DataManager>.Instance.SetRolePetIsLeased(_index, true, addCount);
                    MarsSingelton<DataManager>.Instance.RoleHolyCount -= e.holycount[_selected];
                    MarsSingelton<DataManager>.Instance.RoleGemCount -= e.gemcount[_selected];
                    MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(e.holycount[_selected], e.gemcount[_selected]);
                    break;
                default:
                    break;
            }
            Log.Message("add days : " + addCount + "  Gun Index is " + _index);
        }
        else
            MarsSingelton<UIManager>.Instance.OpenPurchaseMenu();
    }

}
