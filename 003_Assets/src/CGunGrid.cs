/*
 * Builds a scrolling store list of guns or head items, one entry per frame, and wires each entry's
 * buy, lease and try buttons. Init reads the item count for the current gridType, loads the two UI
 * sounds and starts CreateItems. That coroutine clones tempItem for each entry, fills it through
 * ShowGoodsInfos and SetGunInfos or SetHeadInfos, adds it to uiGrid, then raises OnInitEnd. A buy
 * or lease opens a confirmation menu, whose result returns to OnLeaseSuccess or PurchaseForGoods.
 * These deduct currency, update role data and raise SucceedBuyEvent so entries can refresh their
 * buttons. Exit stops creation and destroys every entry and icon created so far.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CGunGrid : MarsBehaviour
{
	#region EventHandle
	public delegate void BuyDelegate(int goodsIndex);//刷新武器、头饰购买按钮
	public delegate void GridDelegate();//刷新UIGrid
	/// <summary>
	/// Multicast list of entry BuySucceed handlers, invoked with the goods index after a successful
	/// lease or purchase; Init resets it to null so handlers from an earlier build are dropped.
	/// </summary>
	public BuyDelegate SucceedBuyEvent;
    /// <summary>
    /// Raised once CreateItems has created every entry; the Init overload that takes a callback
    /// adds to it with +=, so repeated calls keep earlier handlers.
    /// </summary>
    public GridDelegate OnInitEnd;
	#endregion

	#region EditorVariables
	public UIGrid uiGrid;
	public Transform tempItem;
	/// <summary>
	/// Indexed by entry position in CreateItems and CreateIcon, so it needs at least itemCount
	/// elements.
	/// </summary>
	public ItemInfo[] itemInfos;
	/// <summary>
	/// Selects the count getter in Init, the info setter per entry, and the branch taken in
	/// SucceedToPurchaseGoods.
	/// </summary>
	public GridType gridType;  
	#endregion

	#region PrivateVaribales
	private Transform myTransform;
	private GameObject myGo;
	private int itemCount;//根据表格填充数据，获取列数
	private List<Transform> items;//表格里的Item
	private List<Transform> iconTransfroms;//Item里的武器图标
	#endregion

	#region PurchaseVariables
	/// <summary>
	/// Pending-purchase state, written when a buy or lease starts and read later by
	/// PurchaseForGoods and SucceedToPurchaseGoods once the confirmation returns.
	/// </summary>
	private int purchaseGoodsIndex;
	private int purchaseHoly;
	private int purchaseGem;
	private AudioClip sound_buy;
	private AudioClip sound_try;
	#endregion

	/// <summary>
	/// Same setup as the overload below, but leaves OnInitEnd holding whatever handlers it already
	/// had.
	/// </summary>
	public void Init()
	{
		myTransform = transform;
		myGo = gameObject;
		SucceedBuyEvent = null;
		switch (gridType)
		{
		case GridType.Gun:
			itemCount = MarsSingelton<DataManager>.Instance.GetGunCount();
			break;
		case GridType.Head:
			itemCount = MarsSingelton<DataManager>.Instance.GetHeadCount();
			break;
		default:
			break;
		}
		items = new List<Transform>();
		iconTransfroms = new List<Transform>();
		// Sounds are loaded only on the first Init and reused on later calls.
		if (sound_buy == null)
		{
			sound_buy = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Buy");
		}
		if (sound_try == null)
		{
			sound_try = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Try");
		}
		// Started by name so that Exit can stop it with StopCoroutine("CreateItems"), which only
		// works for coroutines started by string.
		StartCoroutine("CreateItems");
	}
	/// <summary>
	/// 用流程的方法来控制初始化私有变量
	/// </summary>
	/// <param name="initEndEvent"></param>
	public void Init(GridDelegate initEndEvent)
	{
        myTransform = transform;
        myGo = gameObject;
        OnInitEnd += initEndEvent;

        SucceedBuyEvent = null;
        switch (gridType)
        {
            case GridType.Gun:
                itemCount = MarsSingelton<DataManager>.Instance.GetGunCount();
                break;
            case GridType.Head:
                itemCount = MarsSingelton<DataManager>.Instance.GetHeadCount();
                break;
            default:
                break;
        }
        items = new List<Transform>();
        iconTransfroms = new List<Transform>();
        if (sound_buy == null)
        {
            sound_buy = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Buy");
        }
        if (sound_try == null)
        {
            sound_try = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Try");
        }
        StartCoroutine("CreateItems");
    }

	//表格里Item的控制
	IEnumerator CreateItems()
	{
		// Yields after each entry, so one entry appears per frame; if Exit runs partway through,
		// the remaining entries are never created.
		for (int i = 0; i < itemCount; i++)
		{
			Transform _item = Instantiate(tempItem) as Transform;
			// The entry is filled before it is added to the grid; its index i is both its list
			// position and its key into itemInfos.
			ShowGoodsInfos(_item, i, itemInfos[i].itemID);
			items.Add(_item);

			uiGrid.AddChild(_item);
			// Scale is forced back to one after the grid reparents the clone.
			_item.localScale = Vector3.one;
			yield return null;
		}
        // Reached only when the loop completes; a stopped coroutine never raises OnInitEnd.
        if (OnInitEnd != null)
        {
            OnInitEnd();
        }
	}
	//装备信息的获取
	private void ShowGoodsInfos(Transform _goodsItem, int goodsIndex, int _goodsID)
	{
		// Requires the tempItem prefab to carry a CItemGunPurchase component.
		CItemGunPurchase itemPurchase = _goodsItem.GetComponent<CItemGunPurchase>();
		
        itemPurchase.SetGoodsIndex(goodsIndex);

        itemPurchase.SetGoodsID(_goodsID);

        switch (gridType)
        {
            case GridType.Gun:
                SetGunInfos(itemPurchase, goodsIndex, _goodsID);
                break;
            case GridType.Head:
                SetHeadInfos(itemPurchase, goodsIndex, _goodsID);
                break;
            default:
                break;
        }
    }

	private void SetGunInfos(CItemGunPurchase _itemPurchase, int _goodsIndex, int _goodsID)
	{
		_itemPurchase.ShowStar(MarsSingelton<DataManager>.Instance.GetGunRarity(_goodsID));
		// A gun whose tier-0 holy cost is -1 and gem cost is 0 is shown as a package; if it is
		// already owned (level not -1) its button is disabled, otherwise buying opens the card
		// tab.
		if (MarsSingelton<DataManager>.Instance.GetGunHolyCost(_goodsID, 0) == -1 &&
		    MarsSingelton<DataManager>.Instance.GetGunGemCost(_goodsID, 0) == 0)
		{
			_itemPurchase.DrawPackage();
			if (MarsSingelton<DataManager>.Instance.GetRoleGunLevel(_goodsIndex) != -1)//0到1变化，若已经买了，则Active换成false
			{
				_itemPurchase.btnBuy.SetDisable();
			}
			else
			{
				_itemPurchase.OnBuy += OpenCardTab;
			}
		}
		else
		{
			// Prices use tier 0 of the lease cost; the flag is true when the player cannot afford
			// it, e.g. 50 holy against a cost of 80 gives DrawHoly(80, true).
			if (MarsSingelton<DataManager>.Instance.RoleHolyCount >= MarsSingelton<DataManager>.Instance.GetGunLeaseCost(_goodsID).holycount[0])
			{
				_itemPurchase.DrawHoly(MarsSingelton<DataManager>.Instance.GetGunLeaseCost(_goodsID).holycount[0], false);
			}
			else
			{
				_itemPurchase.DrawHoly(MarsSingelton<DataManager>.Instance.GetGunLeaseCost(_goodsID).holycount[0], true);
			}
			
			if (MarsSingelton<DataManager>.Instance.RoleGemCount >= MarsSingelton<DataManager>.Instance.GetGunLeaseCost(_goodsID).gemcount[0])
			{
				_itemPurchase.DrawGem(MarsSingelton<DataManager>.Instance.GetGunLeaseCost(_goodsID).gemcount[0], false);
			}
			else
			{
				_itemPurchase.DrawGem(MarsSingelton<DataManager>.Instance.GetGunLeaseCost(_goodsID).gemcount[0], true);
			}
			
			// In the paid branch the entry at index 0 always has its buy button disabled.
			if (_goodsIndex == 0)
			{
				_itemPurchase.btnBuy.SetDisable();
			}
			else if (MarsSingelton<DataManager>.Instance.GetRoleGunLevel(_goodsIndex) != -1)
			{
				_itemPurchase.btnBuy.SetDisable();
			}
			else
			{
				// Both the lease and buy buttons lead into LeaseOneGun; the lambda captures this
				// entry's args, so each entry passes its own goods ID.
				_itemPurchase.OnLease = LeaseOneGun;

				CPurchaseArgs.BuyArgs args = new CPurchaseArgs.BuyArgs();
				args.goodsIndex = _goodsID;
				_itemPurchase.OnBuy = (sender, e) => {
					LeaseOneGun(_itemPurchase, args);
				};
				//在购买成功委托上再定义一个全局新的成功购买的委托，在买了之后刷新购买按钮为不可用
				SucceedBuyEvent += _itemPurchase.BuySucceed;
			}
			
		}
		// Try is wired for every gun, whatever its price or ownership.
		_itemPurchase.OnTry += TryOneGun;
		CreateIcon(_itemPurchase.iconPosition, _goodsIndex);
	}
	
	private void SetHeadInfos(CItemGunPurchase _itemPurchase, int _goodsIndex, int _goodsID)
	{
		_itemPurchase.ShowStar(MarsSingelton<DataManager>.Instance.GetHeadRarity(_goodsID));
		// Head items count as free only when both costs are exactly 0.
		if (MarsSingelton<DataManager>.Instance.GetHeadHolyCost(_goodsID) == 0 &&
		    MarsSingelton<DataManager>.Instance.GetHeadGemCost(_goodsID) == 0)
		{
			_itemPurchase.DrawPackage();
			if (MarsSingelton<DataManager>.Instance.IsHaveHead(_goodsIndex))
			{
				_itemPurchase.btnBuy.SetDisable();
			}
			else
			{
				_itemPurchase.OnBuy += OpenCardTab;
			}
		}
		else
		{
			if (MarsSingelton<DataManager>.Instance.RoleHolyCount >= MarsSingelton<DataManager>.Instance.GetHeadHolyCost(_goodsID))
			{
				_itemPurchase.DrawHoly(MarsSingelton<DataManager>.Instance.GetHeadHolyCost(_goodsID), false);
			}
			else
			{
				_itemPurchase.DrawHoly(MarsSingelton<DataManager>.Instance.GetHeadHolyCost(_goodsID), true);
			}
			
			if (MarsSingelton<DataManager>.Instance.RoleGemCount >= MarsSingelton<DataManager>.Instance.GetHeadGemCost(_goodsID))
			{
				_itemPurchase.DrawGem(MarsSingelton<DataManager>.Instance.GetHeadGemCost(_goodsID), false);
			}
			else
			{
				_itemPurchase.DrawGem(MarsSingelton<DataManager>.Instance.GetHeadGemCost(_goodsID), true);
			}
			
			if (MarsSingelton<DataManager>.Instance.IsHaveHead(_goodsIndex))
			{
				_itemPurchase.btnBuy.SetDisable();
			}
			else
			{
				_itemPurchase.OnBuy += BuyOneHead;
			}
			// Unlike guns, every paid head subscribes, owned or not.
			SucceedBuyEvent += _itemPurchase.BuySucceed;
		}
		_itemPurchase.OnTry += TryOneHead;
		
		CreateIcon(_itemPurchase.iconPosition, _goodsIndex);
	}

	private void CreateIcon(Transform _iconPosition, int goodsIndex)
	{
		// The icon prefab is picked by entry position, centred under the entry's icon anchor, and
		// tracked so Exit can destroy it.
		Transform icon = Instantiate(itemInfos[goodsIndex].itemIcon) as Transform;
		
		icon.parent = _iconPosition;
		icon.localScale = Vector3.one;
		icon.localPosition = Vector3.zero;
		
		iconTransfroms.Add(icon);
	}
	//临时租用
	private void LeaseOneGun(object sender, CPurchaseArgs.BuyArgs e)
	{
		// The pending fields are set here, but the lease result arrives through OnLeaseSuccess,
		// which receives its own index and cost arguments.
		purchaseGoodsIndex = e.goodsIndex;
		purchaseHoly = e.holyCount;
		purchaseGem = e.gemCount;
		
		CDebug.Log.Message("the selected index " + purchaseGoodsIndex);
		
		int iCurGunLevel = MarsSingelton<DataManager>.Instance.GetRoleGunLevel(purchaseGoodsIndex); //玩家目前的武器等级
        if (iCurGunLevel < 0)
        {
            iCurGunLevel = 0;
        }

        EventArgsDefine.GoodsArgs goodsinfo = new EventArgsDefine.GoodsArgs();
        goodsinfo = MarsSingelton<DataManager>.Instance.GetGunLeaseCost(purchaseGoodsIndex);
        
		// The reconfirm dialog gets the full lease cost table and later calls OnLeaseSuccess with
		// the tier the player chose.
		MarsSingelton<UIManager>.Instance.storeController.reconfirmController.Open(e.goodsIndex, OnLeaseSuccess, goodsinfo, true);
	}
	//永久购买方式
	private void BuyOneGun(object sender, CPurchaseArgs.BuyArgs e)
	{
		purchaseGoodsIndex = e.goodsIndex;
		purchaseHoly = e.holyCount;
		purchaseGem = e.gemCount;
		
		MarsSingelton<UIManager>.Instance.storeController.OpenReconfirmMenuSingle(purchaseHoly, purchaseGem);
		purchaseGoodsIndex = e.goodsIndex;
		// PurchaseForGoods removes itself from this event after running, so each confirmation is
		// handled once.
		MarsSingelton<UIManager>.Instance.storeController.purchaseInstance.PurchaseSucceedEvent += PurchaseForGoods;
	}
	private void OnLeaseSuccess(int _index, EventArgsDefine.GoodsArgs e, int _selected)
	{
		// Both currencies are checked at the chosen tier, e.g. tier 1 needs holycount[1] and
		// gemcount[1].
		if (MarsSingelton<DataManager>.Instance.GetHolyCount() >= e.holycount[_selected] && MarsSingelton<DataManager>.Instance.GetGemCount() >= e.gemcount[_selected])
		{
			int iCurGunLevel = MarsSingelton<DataManager>.Instance.GetRoleGunLevel(_index);
			// The gun level is raised only when the gun is not owned yet (level below 0).
			if (iCurGunLevel < 0)
			{
				MarsSingelton<DataManager>.Instance.UpgradeGunLevel(_index);
			}
			int _day = 0;
            // Maps tier to days: 0→1, 1→7, 2→30, 3→-1; any other tier leaves 0.
            switch (_selected)
            {
                case 0://  1
                    _day = 1;
                    break;
                case 1://  7
                    _day = 7;
                    break;
                case 2://  30
                    _day = 30;
                    break;
                case 3://  -1
                    _day = -1;
                    break;
                default:
                    break;
            }
            // Currency is subtracted from role data before the lease flag, tip, broadcast and
            // store update run.
            MarsSingelton<DataManager>.Instance.RoleHolyCount -= e.holycount[_selected];
            MarsSingelton<DataManager>.Instance.RoleGemCount -= e.gemcount[_selected];
            MarsSingelton<DataManager>.Instance.SetRoleGunIsLeased(_index, true, _day);
            MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_Gun, _index, _day);
			
			SucceedBuyEvent(_index);

			MarsSingelton<GameInfo>.Instance.AddNewObj(_index);
			
			MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_buy);
            MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(e.holycount[_selected], e.gemcount[_selected]);
            MarsSingelton<UIManager>.Instance.ShowNewIconBag();
		}
		else
		{
			// When either currency is short, the purchase menu opens and nothing is deducted.
			MarsSingelton<UIManager>.Instance.OpenPurchaseMenu();
		}
	}
	//试用
	private void TryOneGun(object sender, CPurchaseArgs.BuyArgs e)
	{
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_try);
		MarsSingelton<UIManager>.Instance.storeController.displayController.TryGun(e.goodsIndex);
	}
	
	private void BuyOneHead(object sender, CPurchaseArgs.BuyArgs e)
	{
		purchaseGoodsIndex = e.goodsIndex;
		purchaseHoly = e.holyCount;
		purchaseGem = e.gemCount;
		
		MarsSingelton<UIManager>.Instance.storeController.OpenReconfirmMenuSingle(purchaseHoly, purchaseGem);
		purchaseGoodsIndex = e.goodsIndex;
		MarsSingelton<UIManager>.Instance.storeController.purchaseInstance.PurchaseSucceedEvent += PurchaseForGoods;
	}
	
	private void TryOneHead(object sender, CPurchaseArgs.BuyArgs e)
	{
		Debug.Log("try this head " + e.goodsIndex);
		
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_try);
		MarsSingelton<UIManager>.Instance.storeController.displayController.TryHead(e.goodsIndex);
	}
	//购买操作
	private void PurchaseForGoods(bool isSucceed)
	{
		// A failed confirmation clears the pending amounts; a success with too little currency
		// opens the purchase menu; only a success with enough of both completes the purchase.
		if (!isSucceed)
		{
			purchaseHoly = 0;
			purchaseGem = 0;
		}
		else if (MarsSingelton<DataManager>.Instance.RoleGemCount < purchaseGem || MarsSingelton<DataManager>.Instance.RoleHolyCount < purchaseHoly)
		{
			MarsSingelton<UIManager>.Instance.OpenPurchaseMenu();
		}
		else
		{
			SucceedToPurchaseGoods();
		}
		MarsSingelton<UIManager>.Instance.storeController.purchaseInstance.PurchaseSucceedEvent -= PurchaseForGoods;
		
		
	}
	//购买成功操作
	private void SucceedToPurchaseGoods()
	{
        // Entry buttons refresh first, then data is updated for the current gridType.
        SucceedBuyEvent(purchaseGoodsIndex);
		
		switch (gridType)
		{
		case GridType.Gun:
			MarsSingelton<DataManager>.Instance.UpgradeGunLevel(purchaseGoodsIndex);
			// A permanent gun purchase raises the level and sets the leased flag with a day value
			// of 1.
			MarsSingelton<DataManager>.Instance.SetRoleGunIsLeased(purchaseGoodsIndex, true, 1);
			
            //brocast
            MarsSingelton<GameInfo>.Instance.AddNewObj(purchaseGoodsIndex);
			break;

		case GridType.Head:
			MarsSingelton<DataManager>.Instance.AchiveHead(purchaseGoodsIndex);
            //brocast
			MarsSingelton<GameInfo>.Instance.AddNewObj(purchaseGoodsIndex + 1101);
            MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_Mask, purchaseGoodsIndex,0);
            break;

		default:
			break;
		}
		
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_buy);
        // Passes the pending amounts recorded when the purchase started.
        MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(purchaseHoly, purchaseGem);
        MarsSingelton<UIManager>.Instance.ShowNewIconBag();
	}
	//购买免费物品弹出商人街界面
	private void OpenCardTab(object sender, CPurchaseArgs.BuyArgs e)
	{
		MarsSingelton<UIManager>.Instance.storeController.OpenTab(2);
	}
	//删
	private void DestroyAllItems()
	{
		// Icons are destroyed first, then entries; both lists are set to null, so Init must run
		// again, rebuilding them, before another CreateItems.
		for (int i = 0; i < iconTransfroms.Count; i++)
		{
			Destroy(iconTransfroms[i].gameObject);
		}
		
		for (int i = 0; i < items.Count; i++)
		{
			Destroy(items[i].gameObject);
		}
		iconTransfroms.Clear();
		iconTransfroms = null;
		items.Clear();
		items = null;
	}
	//退出
	public void Exit()
	{
		// Stopping first keeps the coroutine from adding entries to lists that are about to be set
		// to null.
		StopCoroutine("CreateItems");
		DestroyAllItems();
		itemCount = 0;
	}
	#region classdefine
	/// <summary>
	/// Serializable so entries can be edited in the inspector as part of itemInfos.
	/// </summary>
	[Serializable]
	public class ItemInfo
	{
		public int itemID;
		public Transform itemIcon;
	}
	public enum GridType
	{
		Gun,
		Head
	}
	#endregion
}
