/*
 * Builds a scrollable upgrade grid for either guns or pets, with one entry per owned item, and
 * shows the cost or max state of whichever entry is centered. Init hides the cost widgets, clears
 * OnUpgradeSucceed and schedules BeginInit after 0.3 seconds, which starts CreateGridItems. That
 * coroutine instantiates the entries, wires their click, upgrade-complete and OnUpgradeSucceed
 * handlers, centers one entry and may start a guide step. A click goes through UpgradeGoods, which
 * stores the pending index and prices in fields and subscribes PurchaseForGoods to the store's
 * purchase event. After confirmation with enough currency, SucceedToUpgrade saves the new level,
 * broadcasts OnUpgradeSucceed and charges the currency.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CUpgradeGrid : MarsBehaviour {

    /// <summary>
    /// Each created entry adds its UpgradeSucceed here, and Init resets this to null so entries
    /// from an earlier build stop receiving it.
    /// </summary>
    public UpgradeSucceedDelegate OnUpgradeSucceed;
    /// <summary>
    /// FreshCost calls this without a null check, so it must be assigned before an entry with a
    /// normal cost is centered.
    /// </summary>
    public DrawNumberDelegate OnDrawNumber;

    public enum GridType {
        GUN,
        PET
    }

    /// <summary>
    /// Pairs an instantiated grid entry with its icon clone and the CItemUpgrade found on the
    /// entry's first child.
    /// </summary>
    public class UpgradeItem {
        public Transform itemTrans;
        public Transform icon;
        public CItemUpgrade itemUpgrade;
    }

    public delegate void UpgradeSucceedDelegate(int _gunIndex);
    public delegate void DrawNumberDelegate(int _holyCount, int _gemCount);

    public GridType gridType;
    public UIGrid uiGrid;
    public UICenterOnChild uiCenter;
    public CScrollItemScaleColor scrollItemScaleColor;
    public Transform tempItem;

    [Serializable]
    public class ItemInfo {
        public int ID;
        public Transform icon;
    }
    /// <summary>
    /// Indexed by the same gun or pet index used in CreateGridItems, so every index whose level is
    /// non-negative needs an entry here.
    /// </summary>
    public ItemInfo[] itemInfos;
    private List<UpgradeItem> items = new List<UpgradeItem> ();

    private Transform myTransform;
    private GameObject myGo;
    /// <summary>
    /// The last centered entry, which lets CenterOnItem skip a repeated onCenter callback for the
    /// same object.
    /// </summary>
    private GameObject currentCentedObj;

    public GameObject maxGo;
    public GameObject holyGo;
    public GameObject gemGo;
    public GameObject cardGo;

    /// <summary>
    /// These hold one pending purchase between UpgradeGoods and PurchaseForGoods, and a second
    /// click before confirmation overwrites them.
    /// </summary>
    private int purchaseGoodsIndex;
    private int purchaseHoly;
    private int purchaseGem;

    private TweenScale maxScale;
    private TweenScale cardScale;

    private AudioClip sound_upgrade;

    public void Init() {
        maxGo.SetActive (false);
        holyGo.SetActive (false);
        gemGo.SetActive (false);
        cardGo.SetActive (false);
        currentCentedObj = null;
        OnUpgradeSucceed = null;

        C_Invoke (BeginInit, 0.3f);
        // The sound is loaded only once and kept across later Init calls.
        if(sound_upgrade == null) {
            sound_upgrade = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Upgrade");
        }
    }

    /// <summary>
    /// Acts only at guide step 2: it freezes the scale effect, points the guide at the first entry,
    /// and relies on that entry's OnGuideEvent to call ResetGuide. Incrementing the step keeps
    /// later builds from repeating it.
    /// </summary>
    private void ChargeGuide() {
        if (GUIDEInfo.CurrentGuideStep == 2) {
            scrollItemScaleColor.enabled = false;
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(items[0].itemTrans, GUIDEInfo.GUIDE_MESSAGE[2], (Vector2)items[0].itemTrans.position + new Vector2(0, -0.2f), true, true);
            items[0].itemUpgrade.OnGuideEvent += ResetGuide;
            GUIDEInfo.CurrentGuideStep++;
        }
    }

    private void ResetGuide() {
        MarsSingelton<GUIDEManager>.Instance.ResetGuide();
        scrollItemScaleColor.enabled = true;
    }

    void BeginInit() {
        myTransform = this.transform;
        myGo = this.gameObject;

        purchaseHoly = 0;
        purchaseGem = 0;

        // The coroutine starts before the tweens below are cached, but its first centering waits
        // for a yield, so FreshCost sees them assigned.
        StartCoroutine (CreateGridItems ());

        maxScale = maxGo.GetComponent<TweenScale>();
        cardScale = cardGo.GetComponent<TweenScale>();
    }

    /// <summary>
    /// Called by uiCenter.onCenter. It finds the entry whose GameObject matches and refreshes the
    /// cost panel. An object with no matching entry leaves the panel unchanged but is still
    /// recorded.
    /// </summary>
    public void CenterOnItem(GameObject go) {
        if (go.Equals (currentCentedObj))
            return;
        for (int i = 0; i < items.Count; i++) {
            if(go.Equals(items[i].itemTrans.gameObject)) {
                FreshCost(items[i].itemUpgrade);
                break;
            }
        }

        currentCentedObj = go;
    }

    IEnumerator CreateGridItems() {
        // Both branches build entries the same way, except that guns look up rarity and cost by
        // the loop index i, while pets use itemInfos[i].ID.
        switch (gridType) {
		case GridType.GUN: {
				for (int i = 0;i < MarsSingelton<DataManager>.Instance.GetGunCount ();i++) {
					int _gunLevel = MarsSingelton<DataManager>.Instance.GetRoleGunLevel(i);
					// A negative level means the item is not owned and gets no entry, so list
					// positions can differ from the item index kept by SetItemIndex.
					if(_gunLevel >= 0) {	
						UpgradeItem newItem = new UpgradeItem();
						newItem.itemTrans = Instantiate(tempItem) as Transform;
						newItem.itemUpgrade = newItem.itemTrans.GetChild(0).GetComponent<CItemUpgrade>();
						newItem.itemUpgrade.OnClickItem += UpgradeGoods;
						OnUpgradeSucceed += newItem.itemUpgrade.UpgradeSucceed;
						newItem.itemUpgrade.OnCompleteUpgrade += CompleteUpgrade;
						newItem.itemUpgrade.ShowLevel(_gunLevel);
						newItem.itemUpgrade.ShowStar(MarsSingelton<DataManager>.Instance.GetGunRarity(i));

						// Level 5 is the cap. Below it the cost shown is for the next level, so an
						// entry at level 2 shows the price of level 3.
						if(_gunLevel < 5)
							newItem.itemUpgrade.SetCost(MarsSingelton<DataManager>.Instance.GetGunHolyCost(i, _gunLevel + 1), MarsSingelton<DataManager>.Instance.GetGunGemCost(i, _gunLevel + 1));
						else
							newItem.itemUpgrade.SetCost(0, 0);
						
						newItem.itemUpgrade.SetItemIndex(i);
						newItem.itemUpgrade.ItemID = itemInfos[i].ID;
						Transform iconParent = newItem.itemUpgrade.GetIconPoint();
						newItem.icon = Instantiate(itemInfos[i].icon) as Transform;
						newItem.icon.parent = iconParent;
						newItem.icon.localPosition = Vector3.zero;
						
						// The entry is scaled back to one after being added to the grid.
						uiGrid.AddChild(newItem.itemTrans);
						newItem.itemTrans.localScale = Vector3.one;
						
						items.Add(newItem);
					}
				}
        }
            break;
		case GridType.PET: {
				for(int i = 0;i < MarsSingelton<DataManager>.Instance.GetPetCount();i ++) {
					int _petLevel = MarsSingelton<DataManager>.Instance.GetRolePetLevel(i);
					if(_petLevel >= 0) {	
						UpgradeItem newItem = new UpgradeItem();
						newItem.itemTrans = Instantiate(tempItem) as Transform;
						newItem.itemUpgrade = newItem.itemTrans.GetChild(0).GetComponent<CItemUpgrade>();
						newItem.itemUpgrade.OnClickItem += UpgradeGoods;
						OnUpgradeSucceed += newItem.itemUpgrade.UpgradeSucceed;
						newItem.itemUpgrade.OnCompleteUpgrade += CompleteUpgrade;
						newItem.itemUpgrade.ShowLevel(_petLevel);
						newItem.itemUpgrade.ShowStar(MarsSingelton<DataManager>.Instance.GetPetRarity(itemInfos[i].ID));
						
						if(_petLevel < 5)
							newItem.itemUpgrade.SetCost(MarsSingelton<DataManager>.Instance.GetPetHolyCost(itemInfos[i].ID, _petLevel + 1), MarsSingelton<DataManager>.Instance.GetPetGemCost(itemInfos[i].ID, _petLevel + 1));
						else
							newItem.itemUpgrade.SetCost(0, 0);
						
						newItem.itemUpgrade.SetItemIndex(i);
						newItem.itemUpgrade.ItemID = itemInfos[i].ID;
						Transform iconParent = newItem.itemUpgrade.GetIconPoint();
						newItem.icon = Instantiate(itemInfos[i].icon) as Transform;
						newItem.icon.parent = iconParent;
						newItem.icon.localPosition = Vector3.zero;
						
						uiGrid.AddChild(newItem.itemTrans);
						newItem.itemTrans.localScale = Vector3.one;
						
						items.Add(newItem);
					}
				}
        	}
            break;
        }

        scrollItemScaleColor.Init ();

        uiCenter.onCenter += CenterOnItem;
        yield return null;
        uiCenter.enabled = false;
        uiCenter.enabled = true;
        // One or two entries center the first, and more center the second, so with four entries
        // items[1] is centered.
        if (items.Count <= 2 && items.Count > 0)
            uiCenter.CenterOn (items [0].itemTrans);
        else if (items.Count > 2)
            uiCenter.CenterOn (items [1].itemTrans);
        // The guide starts half a second after the initial centering.
        yield return new WaitForSeconds (0.5f);
        ChargeGuide ();
    }

    void OpenCardTab(object sender, CPurchaseArgs.UpgradeArgs e) {
        MarsSingelton<UIManager>.Instance.storeController.OpenTab (2);
    }

    /// <summary>
    /// Each click subscribes PurchaseForGoods once, and that handler removes itself after one
    /// result.
    /// </summary>
    void UpgradeGoods(object sender, CPurchaseArgs.UpgradeArgs e) {
        Debug.Log (e.holyCount + "     ==========      " + e.gemCount);
        purchaseGoodsIndex = e.goodsIndex;
        purchaseHoly = e.holyCount;
        purchaseGem = e.gemCount;
        MarsSingelton<UIManager>.Instance.storeController.OpenReconfirmMenuSingle (purchaseHoly, purchaseGem);
        MarsSingelton<UIManager>.Instance.storeController.purchaseInstance.PurchaseSucceedEvent += PurchaseForGoods;
        Debug.Log (e.goodsIndex + " " + e.holyCount + " " + e.gemCount);
    }

    /// <summary>
    /// Runs when an entry reports its upgrade finished. It raises the entry's level and recomputes
    /// the next cost with the same rule and keys as CreateGridItems, guns by item index and pets by
    /// ItemID. It then refreshes the panel.
    /// </summary>
    void CompleteUpgrade(CItemUpgrade itemUpgrade) {
        Debug.Log (itemUpgrade.GetItemIndex () + "   +++++   " + itemUpgrade.ItemID);
        itemUpgrade.AddOneLevel ();
        switch (gridType) {
        case GridType.GUN:
            if (itemUpgrade.Level < 5)
                itemUpgrade.SetCost (MarsSingelton<DataManager>.Instance.GetGunHolyCost (itemUpgrade.GetItemIndex (), itemUpgrade.Level + 1), MarsSingelton<DataManager>.Instance.GetGunGemCost (itemUpgrade.GetItemIndex (), itemUpgrade.Level + 1));
            else
                itemUpgrade.SetCost (0, 0);
            break;
        case GridType.PET:
            if (itemUpgrade.Level < 5)
                itemUpgrade.SetCost (MarsSingelton<DataManager>.Instance.GetPetHolyCost (itemUpgrade.ItemID, itemUpgrade.Level + 1), MarsSingelton<DataManager>.Instance.GetPetGemCost (itemUpgrade.ItemID, itemUpgrade.Level + 1));
            else
                itemUpgrade.SetCost (0, 0);
            break;
        }
        FreshCost (itemUpgrade);
    }

    void PurchaseForGoods(bool isSucceed) {
        // A cancelled purchase clears only the prices, and the stored index stays.
        if (!isSucceed) {
            purchaseHoly = 0;
            purchaseGem = 0;
        } else {
            // Currency is checked only after confirmation. If either currency falls short, the
            // purchase menu opens and no upgrade happens.
            if(MarsSingelton<DataManager>.Instance.RoleGemCount < purchaseGem || MarsSingelton<DataManager>.Instance.RoleHolyCount < purchaseHoly) {
                MarsSingelton<UIManager>.Instance.OpenPurchaseMenu();
            } else {
                SucceedToUpgrade();
            }
        }
        // The handler is removed whatever the outcome, so a stale subscription cannot fire on a
        // later purchase.
        MarsSingelton<UIManager>.Instance.storeController.purchaseInstance.PurchaseSucceedEvent -= PurchaseForGoods;
    }

    /// <summary>
    /// The order is: the saved level first, then role damage recomputed, then entries notified, and
    /// currency charged last through ExcutePurchase.
    /// </summary>
    void SucceedToUpgrade() {
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_upgrade);
        switch (gridType) {
        case GridType.GUN:
            MarsSingelton<DataManager>.Instance.UpgradeGunLevel (purchaseGoodsIndex);
            MarsSingelton<GameInfo>.Instance.AddNewObj(purchaseGoodsIndex);
            break;
        case GridType.PET:
            MarsSingelton<DataManager>.Instance.UpgradePetLevel (purchaseGoodsIndex);
			// Pet indices are offset by 1001 for AddNewObj while gun indices pass unchanged, so
			// pet index 2 becomes 1003.
			MarsSingelton<GameInfo>.Instance.AddNewObj(purchaseGoodsIndex + 1001);
            break;
        }
		
		if(MarsSingelton<GameInfo>.Instance.role != null)
			MarsSingelton<GameInfo>.Instance.role.m_System.ResetAttackDemage();
        // CreateGridItems adds one handler per entry, so this is non-null once at least one entry
        // exists.
        OnUpgradeSucceed.Invoke (purchaseGoodsIndex);
        MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(purchaseHoly, purchaseGem);

        MarsSingelton<UIManager>.Instance.ShowNewIconBag ();
    }

    public void Exit() {
        scrollItemScaleColor.Exit ();
        // Each entry gets its Exit call before its object is destroyed, and the list is then
        // emptied so a later Init rebuilds from scratch.
        for (int i = 0; i < items.Count; i++) {
            items [i].itemUpgrade.Exit ();
            Destroy (items[i].itemTrans.gameObject);
            Debug.Log("destroy one item");
        }
        items.Clear ();
        CancelInvoke ();
        StopCoroutine ("CreateGridItems");
    }

    /// <summary>
    /// Picks one of three panel states. Level 5 plays the max badge. HolyCount -1 with GemCount 0
    /// plays the card badge. Any other value shows both currency widgets and pushes the numbers
    /// through OnDrawNumber.
    /// </summary>
    public void FreshCost(CItemUpgrade itemUpgrade) {
        if (itemUpgrade.Level == 5) {
            maxGo.SetActive(true);
            maxScale.ResetToBeginning();
            maxScale.PlayForward();
            holyGo.SetActive(false);
            gemGo.SetActive(false);
            cardGo.SetActive(false);
        } else  if(itemUpgrade.HolyCount == -1 && itemUpgrade.GemCount == 0) {
            maxGo.SetActive(false);
            holyGo.SetActive(false);
            gemGo.SetActive(false);
            cardGo.SetActive(true);
            cardScale.ResetToBeginning();
            cardScale.PlayForward();
        } else {
            maxGo.SetActive(false);
            holyGo.SetActive(true);
            gemGo.SetActive(true);
            cardGo.SetActive(false);
            OnDrawNumber(itemUpgrade.HolyCount, itemUpgrade.GemCount);
        }
    }
}
