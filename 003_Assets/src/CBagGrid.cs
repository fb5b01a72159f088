/*
 * Builds and runs a scrolling bag of owned guns, head attire or pets, chosen by gridType. Init
 * delays BeginInit by 0.3 s, and BeginInit starts the CreateItems coroutine. CreateItems reads the
 * item count and the current selection from DataManager, clones one row per owned index into
 * uiGrid, centers the scroll and hooks CenterOnItem so that the level and lease-day displays
 * follow the centered item. Each row's click goes either to ClickOneItem, which selects or equips
 * the item, or to ShowReconfirm, which offers a lease. A confirmed lease reaches LeaseGoods, which
 * charges currency and unlocks the row through EnableItem. Exit destroys the rows and empties the
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CBagGrid : MarsBehaviour
{
	/// <summary>
	/// Picks the DataManager queries used in every switch below. ATTIRE items have no level or
	/// lease date and are always treated as leased.
	/// </summary>
	public enum GridType
    {
        GUNS,
        ATTIRE,
        PET
    }

    /// <summary>
    /// Inspector-filled entry looked up by item index. itemID feeds the rarity and lease-cost
    /// lookups, and itemIcon is the prefab cloned into a row.
    /// </summary>
    [Serializable]
    public class ItemInfo
    {
        public int itemID;
        public Transform itemIcon;
    }

    /// <summary>
    /// Runtime record for one created row: the cloned row, its cloned icon and the CBagItem found
    /// on the row's first child.
    /// </summary>
    public class BagItem
    {
        public Transform itemTrans;
        public Transform icon;
        public CBagItem itemBag;
    }

    /// <summary>
    /// itemIndex is the DataManager item index, not the position in items.
    /// </summary>
    public class BagArgs : EventArgs
    {
        public int itemIndex;
    }

    public GridType gridType;

    public UIGrid uiGrid;

    public UICenterOnChild uiCenter;

    public CScrollItemScaleColor scrollItemScaleColor;

    /// <summary>
    /// Needs an entry for every owned index below itemCount, because CreateIcon, ShowItemStar and
    /// ShowReconfirm read it directly by item index.
    /// </summary>
    public List<ItemInfo> itemInfos = new List<ItemInfo>();

    public CBagLevelDisplay levelDisplay;

    public CBagDateDisplay dateDisplay;

    /// <summary>
    /// Row prefab cloned for each item. Its first child must carry a CBagItem.
    /// </summary>
    public Transform tempItem;

    private Transform myTransform;

    private GameObject myGo;

    /// <summary>
    /// Holds only owned items, so a list position differs from the item index whenever a lower
    /// index is not owned. FindItemForm does the index-to-row lookup.
    /// </summary>
    private List<BagItem> items = new List<BagItem>();

    private List<Transform> itemIcons = new List<Transform>();

    private int itemCount;

    /// <summary>
    /// Item index of the checked item. For pets and attire, -1 means nothing is selected.
    /// </summary>
    private int currentSelectIndex;

    /// <summary>
    /// Last centered row, so repeated center callbacks for the same row do not refresh the displays
    /// again.
    /// </summary>
    private GameObject currentCenteredObj;

    /// <summary>
    /// Written by ChargeItem for the index it just checked and read straight after in
    /// CreateBagItems, so the two must run back to back for the same index.
    /// </summary>
    private bool isNew;

    /// <summary>
    /// CreateItems turns the level display back on for guns and pets.
    /// </summary>
    void OnDisable()
    {
        levelDisplay.gameObject.SetActive(false);
    }

    public void Init()
    {
        C_Invoke(BeginInit, 0.3f);
        // Cleared so the first center callback after a rebuild always refreshes the displays.
        currentCenteredObj = null;
    }

    public void BeginInit()
    {
        Debug.Log("Begin Init");
        myTransform = base.transform;
        myGo = base.gameObject;
        StartCoroutine(CreateItems());
    }

    /// <summary>
    /// Center callback from uiCenter. It finds which row became centered and refreshes level and
    /// lease days for that item. Attire has neither display, so it returns at once.
    /// </summary>
    private void CenterOnItem(GameObject centeredObject)
    {
        if (gridType.Equals(GridType.ATTIRE))
        {
            return;
        }
        if (centeredObject.Equals(currentCenteredObj))
        {
            return;
        }
        for (int i = 0; i < items.Count; i++)
        {
            // Compares against the row root, which is the object uiGrid arranges and uiCenter
            // centers.
            if (centeredObject.Equals(items[i].itemTrans.gameObject))
            {
                FreshLevel(items[i].itemBag);
                FreshDate(items[i].itemBag);
                break;
            }
        }
        currentCenteredObj = centeredObject;
    }

    /// <summary>
    /// Shows the stored level for the item's index. Attire matches no case and leaves the display
    /// as it is.
    /// </summary>
    private void FreshLevel(CBagItem cBagItem)
    {
        switch (gridType)
        {
            case GridType.GUNS:
                levelDisplay.ShowLevel(MarsSingelton<DataManager>.Instance.GetRoleGunLevel(cBagItem.index));
                break;
            case GridType.PET:
                levelDisplay.ShowLevel(MarsSingelton<DataManager>.Instance.GetRolePetLevel(cBagItem.index));
                break;
        }
    }

    /// <summary>
    /// A negative day count hides the date display; LeaseGoods stores -1 days for its fourth
    /// option. Any other count is shown. For example, 7 shows 7, while -1 hides the display. Attire
    /// keeps the initial 0.
    /// </summary>
    private void FreshDate(CBagItem cBagItem)
    {
        int daysLeft = 0;
        switch (gridType)
        {
            case GridType.GUNS:
                daysLeft = MarsSingelton<DataManager>.Instance.GetRoleGunLeaseDays(cBagItem.index);
                break;
            case GridType.PET:
                daysLeft = MarsSingelton<DataManager>.Instance.GetRolePetLeaseDays(cBagItem.index);
                break;
        }
        CDebug.Log.Message("Fresh date " + cBagItem.index + "  " + daysLeft);
        if (daysLeft < 0)
        {
            dateDisplay.gameObject.SetActive(false);
            return;
        }
        dateDisplay.gameObject.SetActive(true);
        dateDisplay.ShowDate(daysLeft);
    }

    /// <summary>
    /// Fills the grid for the current gridType, then waits one frame before starting scroll effects
    /// and centering, so those steps act on the rows just added.
    /// </summary>
    private IEnumerator CreateItems()
    {
        switch (gridType)
        {
            case GridType.GUNS:
                levelDisplay.gameObject.SetActive(true);
                dateDisplay.gameObject.SetActive(true);
                // Total gun count. CreateBagItems builds rows only for the indices that are owned.
                itemCount = MarsSingelton<DataManager>.Instance.GetGunCount();
                currentSelectIndex = MarsSingelton<DataManager>.Instance.RoleCurrentGunIndex;
                CreateBagItems();
                break;
            case GridType.ATTIRE:
                levelDisplay.gameObject.SetActive(false);
                dateDisplay.gameObject.SetActive(false);
                itemCount = MarsSingelton<DataManager>.Instance.GetHeadCount();
                currentSelectIndex = MarsSingelton<DataManager>.Instance.RoleCurrentHeadIndex;
                CreateBagItems();
                break;
            case GridType.PET:
                levelDisplay.gameObject.SetActive(true);
                dateDisplay.gameObject.SetActive(true);
                itemCount = MarsSingelton<DataManager>.Instance.GetPetCount();
                currentSelectIndex = MarsSingelton<DataManager>.Instance.GetRoleSelectPetIndex();
                CreateBagItems();
                break;
        }
        yield return null;
        scrollItemScaleColor.Init();
        // Disabling and then re-enabling the centering component runs its enable logic again now
        // that the grid holds the new rows.
        uiCenter.enabled = false;
        uiCenter.enabled = true;
        // Subscribes CenterOnItem so that each item brought to center refreshes the displays.
        uiCenter.onCenter = (UICenterOnChild.OnCenterCallback)Delegate.Combine(uiCenter.onCenter, new UICenterOnChild.OnCenterCallback(CenterOnItem));
        // One or two rows center the first row, and three or more center the second. For example,
        // 5 owned items center items[1], 2 center items[0], and 0 center nothing.
        if (items.Count <= 2 && items.Count > 0)
        {
            uiCenter.CenterOn(items[0].itemTrans);
        }
        else if (items.Count > 2)
        {
            uiCenter.CenterOn(items[1].itemTrans);
        }
        yield return new WaitForSeconds(0.5f);
        // At tutorial step 6 the guide points at the first row, 0.3 units below it, and the scroll
        // effect is paused. The step then advances to 7, the value ClickOneItem checks for pets.
        if (GUIDEInfo.CurrentGuideStep == 6)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(items[0].itemTrans, GUIDEInfo.GUIDE_MESSAGE[6],
                                                               items[0].itemTrans.position + new Vector3(0, -0.3f, 0),
                                                               true, true);
            scrollItemScaleColor.enabled = false;
            GUIDEInfo.CurrentGuideStep++;
        }
    }

    /// <summary>
    /// Ends the store guide and turns back on the scroll effect paused in CreateItems. ClickOneItem
    /// invokes it 0.3 s after a pet is picked at guide step 7.
    /// </summary>
    private void ResetGuide()
    {
        scrollItemScaleColor.enabled = true;
        MarsSingelton<GUIDEManager>.Instance.ResetGuide();
        MarsSingelton<UIManager>.Instance.storeController.EndStoreGuide();
    }
    
    /// <summary>
    /// Walks indices 0 to itemCount - 1 and builds a row only where ChargeItem reports the item as
    /// owned. Leased items, and all attire, get a working toggle and ClickOneItem. Items that are
    /// not leased get a blacked-out icon, a hidden and disabled toggle, and ShowReconfirm, so a
    /// click offers a lease.
    /// </summary>
    private void CreateBagItems()
    {
        for (int i = 0; i < itemCount; i++)
        {
            if (this.ChargeItem(i))
            {
                BagItem bagItem = new BagItem();
                bool isLeased = false;
                switch (gridType)
                {
                    case GridType.GUNS:
                        isLeased = MarsSingelton<DataManager>.Instance.GetRoleGunIsLeased(i);
                        break;
                    case GridType.PET:
                        isLeased = MarsSingelton<DataManager>.Instance.GetRolePetIsLeased(i);
                        break;
                    case GridType.ATTIRE:
                        isLeased = true;
                        break;
                }
                // The code below relies on itemBag being set, so the CBagItem must sit on the
                // clone's first child.
                bagItem.itemTrans = (Instantiate(tempItem) as Transform);
                if (bagItem.itemTrans.GetChild(0).GetComponent<CBagItem>())
                {
                    bagItem.itemBag = bagItem.itemTrans.GetChild(0).GetComponent<CBagItem>();
                }
                if (isLeased)
                {
                    bagItem.itemBag.OnClickItem = (CBagItem.ClickDelegate)Delegate.Combine(bagItem.itemBag.OnClickItem,
                                                                                           new CBagItem.ClickDelegate(ClickOneItem));
                }
                else
                {
                    bagItem.itemBag.OnClickItem = (CBagItem.ClickDelegate)Delegate.Combine(bagItem.itemBag.OnClickItem,
                                                                                           new CBagItem.ClickDelegate(ShowReconfirm));
                }
                // Click handlers send this index back in BagArgs.
                bagItem.itemBag.index = i;
                // isNew was set by the ChargeItem call for this same index.
                if (isNew)
                {
                    bagItem.itemBag.ShowNew();
                }
                // Pre-checks the toggle of the item that is currently equipped or selected.
                if (i == currentSelectIndex)
                {
                    bagItem.itemBag.itemToggle.value = true;
                }
                bagItem.icon = CreateIcon(i, bagItem.itemBag.iconPoint, isLeased);
                if (!isLeased)
                {
                    bagItem.itemBag.itemToggle.enabled = false;
                    bagItem.itemBag.toggleGo.SetActive(false);
                }
                ShowItemStar(i, bagItem.itemBag);
                // Adding the row to uiGrid parents it under the grid. Its scale is then forced
                // back to one.
                uiGrid.AddChild(bagItem.itemTrans);
                bagItem.itemTrans.localScale = new Vector3(1, 1, 1);
                items.Add(bagItem);
            }
        }
    }

    /// <summary>
    /// Gathers the four holy and gem lease prices for the clicked item's itemID and opens the
    /// reconfirm dialog with LeaseGoods as its callback. The last argument flags a gun. LeaseGoods
    /// treats its _index as this same item index when it looks up the row.
    /// </summary>
    private void ShowReconfirm(object sender, BagArgs e)
    {
        int itemIndex = itemInfos[e.itemIndex].itemID;
        EventArgsDefine.GoodsArgs goodsPrice = new EventArgsDefine.GoodsArgs();
        // One pass per lease option 0 to 3, the same options LeaseGoods maps to days. Attire
        // copies no prices.
        for (int i = 0; i < 4; i++)
        {
            switch (gridType)
            {
                case GridType.GUNS:
                    goodsPrice.holycount[i] = MarsSingelton<DataManager>.Instance.GetGunLeaseCost(itemIndex).holycount[i];
                    goodsPrice.gemcount[i] = MarsSingelton<DataManager>.Instance.GetGunLeaseCost(itemIndex).gemcount[i];
                    break;
                case GridType.ATTIRE:
                    break;
                case GridType.PET:
                    goodsPrice.holycount[i] = MarsSingelton<DataManager>.Instance.GetPetLeaseCost(itemIndex).holycount[i];
                    goodsPrice.gemcount[i] = MarsSingelton<DataManager>.Instance.GetPetLeaseCost(itemIndex).gemcount[i];
                    break;
            }
        }
        MarsSingelton<UIManager>.Instance.storeController.reconfirmController.Open(e.itemIndex,  
                                                                                                LeaseGoods, 
                                                                                                goodsPrice, 
                                                                                                gridType == GridType.GUNS);
    }

    /// <summary>
    /// If the player holds at least the holy and gem cost of option _selected, it records the lease
    /// for the mapped number of days, subtracts both costs from the role totals, reports the
    /// purchase and unlocks the row. Otherwise it opens the purchase menu. For example, option 1
    /// costing 50 holy and 0 gems passes when 80 holy are held; it stores 7 days and lowers
    /// RoleHolyCount by 50.
    /// </summary>
    private void LeaseGoods(int _index, EventArgsDefine.GoodsArgs e, int _selected)
    {
        EventArgsDefine.GoodsArgs theNeed = e;
        if (e.holycount[_selected] <= MarsSingelton<DataManager>.Instance.GetHolyCount() &&
            e.gemcount[_selected] <= MarsSingelton<DataManager>.Instance.GetGemCount())
        {

            // Option 0 gives 1 day, 1 gives 7, 2 gives 30 and 3 gives -1. Any other value leaves
            // 0.
            int days = 0;
            switch (_selected)
            {
                case 0:
                    days = 1;
                    break;
                case 1:
                    days = 7;
                    break;
                case 2:
                    days = 30;
                    break;
                case 3:
                    days = -1;
                    break;
            }
            switch (gridType)
            {
                case GridType.GUNS:
                    MarsSingelton<DataManager>.Instance.SetRoleGunIsLeased(_index, true, days);  
                    MarsSingelton<DataManager>.Instance.RoleHolyCount -= e.holycount[_selected];
                    MarsSingelton<DataManager>.Instance.RoleGemCount -= e.gemcount[_selected];
                    MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(e.holycount[_selected], e.gemcount[_selected]);
                    break;
                case GridType.ATTIRE:
                    break;
                case GridType.PET:
                    MarsSingelton<DataManager>.Instance.SetRolePetIsLeased(_index, true, days);
                    MarsSingelton<DataManager>.Instance.RoleHolyCount -= e.holycount[_selected];
                    MarsSingelton<DataManager>.Instance.RoleGemCount -= e.gemcount[_selected];
                    MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(e.holycount[_selected], e.gemcount[_selected]);
                    break;
            }
            CDebug.Log.Message("add days : " + days + "  Gun Index is " + _index);
            // Unlocks the existing row in place instead of rebuilding the grid.
            EnableItem(_index);
            return;
        }
        // Reached when either currency falls short.
        MarsSingelton<UIManager>.Instance.OpenPurchaseMenu();
    }

    /// <summary>
    /// Turns a just-leased row into a normal one. It shows and enables the toggle unchecked,
    /// restores the icon's color to white and refreshes the lease-day display. The row for _index
    /// must exist.
    /// </summary>
    private void EnableItem(int _index)
    {
        CDebug.Log.Message( "the selected index is " + _index);

              BagItem bagItem =  FindItemForm(_index);
        
		bagItem.itemBag.toggleGo.SetActive(true);
		bagItem.itemBag.itemToggle.enabled = true;
		bagItem.itemBag.itemToggle.value = false;

		// Cleared first so the ShowReconfirm handler is dropped and only ClickOneItem remains.
		bagItem.itemBag.OnClickItem = null;
		bagItem.itemBag.OnClickItem = (CBagItem.ClickDelegate)Delegate.Combine(bagItem.itemBag.OnClickItem, 
																			   new CBagItem.ClickDelegate(this.ClickOneItem));

		bagItem.icon.GetChild(0).GetComponent<UISprite>().color = Color.white;
		FreshDate(bagItem.itemBag);
    }

    /// <summary>
    /// Reports whether item _index is owned and also sets isNew when the item's id appears in
    /// GameInfo.newObjs. The id is _index for guns, _index + 1101 for attire and _index + 1001 for
    /// pets; for example, pet index 2 matches an entry of 1003. Attire ownership comes from
    /// IsHaveHead. Guns and pets count as owned when their stored level is 0 or more.
    /// </summary>
    private bool ChargeItem(int _index)
    {
        // Reset on each call so one item's flag never carries over to the next.
        isNew = false;
        switch (gridType)
        {
            case GridType.ATTIRE:
                for (int i = 0; i < MarsSingelton<GameInfo>.Instance.newObjs.Count; i++)
                {
                    if (_index + 1101 == MarsSingelton<GameInfo>.Instance.newObjs[i])
                    {
                        isNew = true;
                    }
                }
                return MarsSingelton<DataManager>.Instance.IsHaveHead(_index);
            case GridType.GUNS:
                for (int i = 0; i < MarsSingelton<GameInfo>.Instance.newObjs.Count; i++)
                {
                    if (_index == MarsSingelton<GameInfo>.Instance.newObjs[i])
                    {
                        isNew = true;
                    }
                }
                if (MarsSingelton<DataManager>.Instance.GetRoleGunLevel(_index) >= 0)
                {
                    return true;
                }
                break;
            case GridType.PET:
                for (int i = 0; i < MarsSingelton<GameInfo>.Instance.newObjs.Count; i++)
                {
                    if (_index + 1001 == MarsSingelton<GameInfo>.Instance.newObjs[i])
                    {
                        isNew = true;
                    }
                }
                if (MarsSingelton<DataManager>.Instance.GetRolePetLevel(_index) >= 0)
                {
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Uses the rarity looked up by itemID as the number of lit stars.
    /// </summary>
    private void ShowItemStar(int i, CBagItem cBagItem)
    {
        switch (gridType)
        {
            case GridType.ATTIRE:
                cBagItem.ShowStar(MarsSingelton<DataManager>.Instance.GetHeadRarity(itemInfos[i].itemID));
                break;
            case GridType.GUNS:
                cBagItem.ShowStar(MarsSingelton<DataManager>.Instance.GetGunRarity(itemInfos[i].itemID));
                break;
            case GridType.PET:
                cBagItem.ShowStar(MarsSingelton<DataManager>.Instance.GetPetRarity(itemInfos[i].itemID));
                break;
        }
    }

    /// <summary>
    /// Clones the item's icon prefab under the row's iconPoint at zero offset and unit scale. For
    /// items that are not leased, the first child's sprite is tinted black, and EnableItem resets
    /// it to white.
    /// </summary>
    private Transform CreateIcon(int _index, Transform _parent, bool _isLeased)
    {
        Transform icon = Instantiate(itemInfos[_index].itemIcon) as Transform;
        icon.parent = _parent;
        icon.localPosition = Vector3.zero;
        icon.localScale = Vector3.one;
        if(!_isLeased)
        {
            icon.GetChild(0).GetComponent<UISprite>().color = Color.black;
        }
        return icon;
    }


    /// <summary>
    /// For guns, picking another gun unchecks the old row, equips the new gun and stores it.
    /// Clicking the selected gun falls back to index 0, so gun selection never becomes -1 here. For
    /// pets and attire, picking another item unchecks the old row, unless none was selected, and
    /// applies the new one. Clicking the selected item clears the choice to -1.
    /// </summary>
    private void ClickOneItem(object sender, BagArgs e)
    {
        Debug.Log("bag click one Item");
        switch (gridType)
        {
            case GridType.GUNS:
                if(e.itemIndex != currentSelectIndex)
                {
                    FindItemForm(currentSelectIndex).itemBag.itemToggle.value = false;
                    MarsSingelton<UIManager>.Instance.storeController.displayController.SetUpGun(e.itemIndex);
                    currentSelectIndex = e.itemIndex;
                }
                else
                {
                    // For example, clicking gun 4 while gun 4 is selected equips gun 0 and checks
                    // row 0.
                    currentSelectIndex = 0;
                    MarsSingelton<UIManager>.Instance.storeController.displayController.SetUpGun(currentSelectIndex);
                    FindItemForm(currentSelectIndex).itemBag.itemToggle.value = true;
                }
                break;
            case GridType.PET:
                if (e.itemIndex != currentSelectIndex)
                {
                    if (currentSelectIndex != -1)
                    {
                        FindItemForm(currentSelectIndex).itemBag.itemToggle.value = false;
                    }
                    currentSelectIndex = e.itemIndex;
                    MarsSingelton<DataManager>.Instance.SetRolePetIndex(e.itemIndex);
                    // Step 7 was set by CreateItems. Picking a pet then ends the guide after 0.3
                    // s.
                    if (GUIDEInfo.CurrentGuideStep == 7)
                    {
                        C_Invoke(ResetGuide, 0.3f);
                    }
                }
                else
                {
                    currentSelectIndex = -1;
                    MarsSingelton<DataManager>.Instance.SetRolePetIndex(-1);
                }
                break;
            case GridType.ATTIRE:
                if (e.itemIndex != currentSelectIndex)
                {
                    if (currentSelectIndex != -1)
                    {
                        FindItemForm(currentSelectIndex).itemBag.itemToggle.value = false;
                    }
                    MarsSingelton<UIManager>.Instance.storeController.displayController.SetHeatAttachment(e.itemIndex);
                    currentSelectIndex = e.itemIndex;
                }
                else
                {
                    MarsSingelton<UIManager>.Instance.storeController.displayController.SetHeatAttachment(-1);
                    currentSelectIndex = -1;
                }
                break;
        }
    }

    /// <summary>
    /// Searches by item index rather than list position, since unowned indices have no row. Returns
    /// null when no row matches.
    /// </summary>
    private BagItem FindItemForm(int _index)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if(items[i].itemBag.index == _index)
            {
                return items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Stops the scroll effect, destroys every created row and empties items so a later build
    /// starts from an empty list.
    /// </summary>
    public void Exit()
    {
        scrollItemScaleColor.Exit();
        for (int i = 0; i < items.Count; i++)
        {
            DestroyObject(items[i].itemTrans.gameObject);
            Debug.Log("destroy one item");
        }
        items.Clear();
        CancelInvoke();
        StopCoroutine("CreateItems");
    }
}
