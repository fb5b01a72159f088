/*
 * Upgrade tab that switches between a gun grid and a pet grid inside one scroll view and shows
 * upgrade costs. Init subscribes ShowCostNumber to both grids' OnDrawNumber, opens the gun grid,
 * and disables the pet tab button when the role has no pets. OpenGrid exits and hides the previous
 * grid before initialising the new one, and Exit tears down whichever grid is open.
 */
using UnityEngine;

public class CTabUpgrade : CTab {
	public UIScrollView scrollView;
	public CUpgradeGrid gunGrid;
	public CUpgradeGrid petGrid;
	
	public CUINumber upgradeHolyNumber;
	public CUINumber upgradeGemNumber;
	public CUINumber upgradeHolyNumberR;
	public CUINumber upgradeGemNumberR;
	public CBtnTabUpgrade btnPet;
	
	
	
	GameObject currentGridGo;
	CUpgradeGrid currentGrid;
	
	/// <summary>
	/// OpenGrid puts the scroll view back here with a matching (-100,0) clip offset, so each newly
	/// opened grid starts at the same scroll position.
	/// </summary>
	Vector3 scrollViewPos = new Vector3(100,0,0);
	Transform scrollViewTrans;
	public override void Init ()
	{
		base.Init ();
		scrollViewTrans = scrollView.transform;
		// Both grids report their costs through the same handler.
		gunGrid.OnDrawNumber += new CUpgradeGrid.DrawNumberDelegate(ShowCostNumber);
		petGrid.OnDrawNumber += new CUpgradeGrid.DrawNumberDelegate(ShowCostNumber);
		OpenGrid(gunGrid);
		
		// With no pets, the pet tab is blacked out and its collider and UIButton are disabled so
		// it cannot be clicked; otherwise all of that is reversed.
		if(MarsSingelton<DataManager>.Instance.RolePetCount <=0){
			btnPet.collider.enabled  = false;
			btnPet.GetComponent<UISprite>().color = Color.black;
			btnPet.GetComponent<UIButton>().enabled = false;
			Debug.Log(btnPet.GetComponent<UISprite>().color);
			btnPet.isDisable = true;
		}else{
			btnPet.collider.enabled  = true;
			btnPet.GetComponent<UISprite>().color = Color.white;
			btnPet.GetComponent<UIButton>().enabled = true;
			btnPet.isDisable = false;
		}
		Debug.Log("inti tab upgrade");
	}
	
	void OpenGrid(CUpgradeGrid grid){
		// Reopening the current grid does nothing, so its scroll position and state are kept.
		if(currentGrid == grid)	return;
		scrollViewTrans.localPosition = scrollViewPos;
		scrollView.panel.clipOffset = new Vector2(-100,0);
		if(currentGrid != null){
			currentGrid.Exit();
			currentGridGo.SetActive(false);
		}
		
		currentGridGo = grid.gameObject;
		currentGridGo.SetActive(true);
		currentGrid = grid;
		currentGrid.Init();
	}
	
	public void OpenGunGrid(){
		OpenGrid(gunGrid);
	}
	public void OpenPetGrid(){
		Debug.Log("open pet grid");
		
		OpenGrid(petGrid);
	}

	public void ShowCostNumber(int _holyCount,int _gemCount){
		ResetNumbers();
		// Each cost is drawn in the R number when it exceeds what the role holds, otherwise in the
		// normal one; for example, a cost of 50 holy with 30 held uses upgradeHolyNumberR.
		if(_holyCount > MarsSingelton<DataManager>.Instance.RoleHolyCount){
			upgradeHolyNumberR.DrawUINumber(_holyCount);
		}
		else{
			upgradeHolyNumber.DrawUINumber(_holyCount);
		}
		if(_gemCount > MarsSingelton<DataManager>.Instance.RoleGemCount){
			upgradeGemNumberR.DrawUINumber(_gemCount);
		}
		else{
			upgradeGemNumber.DrawUINumber(_gemCount);
		}
	}
	
	void ResetNumbers(){
		upgradeGemNumber.Reset();
		upgradeGemNumberR.Reset();
		upgradeHolyNumber.Reset();
		upgradeHolyNumberR.Reset();
	}
	
	public override void Exit ()
	{
		base.Exit ();
		if(currentGrid != null){
			currentGrid.Exit();
		}
		
		if(currentGridGo != null){
			currentGridGo.SetActive(false);
		}
		// Clearing the references means the OpenGrid call in the next Init does not treat the gun
		// grid as already open and skip its Init.
		currentGrid = null;
		currentGridGo = null;
	}
	
	public override void Reset ()
	{
		base.Reset ();

	}
}
