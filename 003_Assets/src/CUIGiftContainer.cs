/*
 * Gift purchase popup: Show stores a callback, re-enables both button colliders and scales the
 * panel in. Buying shows a cover and starts a payment whose result arrives in OnGetGift. On
 * success, that grants currency and a gun lease, saves data, runs the callback and closes. Closing
 * scales the panel out and hides the parent 0.15 seconds later.
 */
using UnityEngine;

public class CUIGiftContainer : BaseView 
{
	public GameObject parentGO;
	public TweenScale scaleTW;
	public GameObject btnClose;
	public GameObject btnBuy;
	public GameObject coverGO;
	
	public System.Action onbuyGift;
	
	private int curIndex = -1;
	void Awake()
	{
		QuickAddCBtnPressEvent(btnClose);
		QuickAddCBtnPressEvent(btnBuy);
		
		AddCBtnClickEvent(btnClose, Close);
		AddCBtnClickEvent(btnBuy, BuyGift);
	}
	
	public void Show(System.Action _action) 
	{
		
		onbuyGift = _action;
		
		btnClose.GetComponent<Collider>().enabled = true;
		btnBuy.GetComponent<Collider>().enabled = true;
		scaleTW.PlayForward();
	}
	
	void BuyGift(System.Object sender, System.EventArgs e)
	{
		// The cover stays active until OnGetGift runs, on success or failure.
		coverGO.SetActive(true);
		
		string name = "com.norvivex.crazydoctor.TOOL7";
		Payment.Pay(name, OnGetGift);
	}
	
	void Close(System.Object sender, System.EventArgs e)
	{
		scaleTW.PlayReverse();
		
		C_Invoke(Hide, 0.15f);
	}
	
	public void OnGetGift(bool _isSucceed)
	{
		coverGO.SetActive(false);
		
		if (_isSucceed)
		{
			MarsSingelton<DataManager>.Instance.RoleHolyCount += 180;
			MarsSingelton<DataManager>.Instance.RoleGemCount += 220;
			int _level = MarsSingelton<DataManager>.Instance.GetRoleGunLevel(5);
			// Gun 5 is upgraded only when its level is below zero, and leased either way.
			if(_level<0)
            {
				MarsSingelton<DataManager>.Instance.UpgradeGunLevel(5);
            }
			MarsSingelton<DataManager>.Instance.SetRoleGunIsLeased(5, true, 10);
			
			MarsSingelton<DataManager>.Instance.BuyGift();
			
			MarsSingelton<DataManager>.Instance.SaveCharacterData();
			
			if (onbuyGift != null)
			{
				onbuyGift();
			}
			Close(null, null);
		}
	}
	
	void Hide()
	{
		parentGO.SetActive(false);
	}
}
