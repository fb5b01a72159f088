/*
 * Builds and tears down the rows of level achievements in the task panel. Init reads how many
 * achievement IDs the current level has, loads the claim sound and starts CreateItems. CreateItems
 * sorts the tasks into claimable, claimed and in-progress order, clones the row template for each
 * one, fills its icons, counts and progress, and wires its claim button to ClickItemFinish before
 * raising OnInitEnd. ClickItemFinish pays out the award, marks the row claimed and may queue
 * level-advance handlers on the close button, which Init clears again. Exit destroys every row and
 * its icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CGridTask : MarsBehaviour {
	public delegate void EndDelegate();
	/// <summary>
	/// Raised at the end of CreateItems, two frames after the last row was added to the grid.
	/// </summary>
	public EndDelegate OnInitEnd;
	[System.Serializable]
	public class TargetInfo {
		public int targetID;
		public Transform targetIcon;
	}
	[System.Serializable]
	public class ItemInfo{
		public Transform item;
		public Transform mainIcon;
		public CItemTask itemController;
	}
	/// <summary>
	/// Per-achievement sort record; taskState 0 goes to the in-progress list, 1 to the ready list
	/// and 2 to the finished list.
	/// </summary>
	public class TaskUnit{
		public int taskID;
		public int targetID;
		public int taskState;
	}

	public UIGrid uiGrid;
	
	public Transform tempItem;
	public List<ItemInfo> items = new List<ItemInfo>();
	
	public TargetInfo[] targetInfos;
	public Transform[] awardIcons;
	public CBtnClostTask btnClose;
	
	Transform myTransform;
	/// <summary>
	/// Number of achievement IDs for the current level, read in Init; CreateItems builds this many
	/// rows.
	/// </summary>
	int itemCount;
	
	AudioClip soundGet;
	public void Init () {
		
		myTransform = transform;
		// Handlers queued by ClickItemFinish in an earlier session are dropped, so closing the
		// panel advances the level only after a new claim.
		btnClose.OnCloseTask = null;
		itemCount = MarsSingelton<DataManager>.Instance.GetLevelAchievementIDList(MarsSingelton<GameManager>.Instance.globalData.GameLevel).Count;
		// The clip is loaded once and reused by later Init calls.
		if(soundGet == null){
			soundGet = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Task_Get");
		}
		// Rows are built in a coroutine so each one is added on its own frame.
		StartCoroutine(CreateItems());
	}
	
	IEnumerator CreateItems () {
		
		List<TaskUnit> _achievementList = new List<TaskUnit>(); 
		List<TaskUnit> _readyList = new List<TaskUnit>();
		List<TaskUnit> _finishList = new List<TaskUnit>();
		List<TaskUnit> _doingList = new List<TaskUnit>();
		for(int i=0; i < itemCount;i++){
			TaskUnit _taskUnit = new TaskUnit();
			_taskUnit.taskID = MarsSingelton<DataManager>.Instance.GetLevelAchievementIDList(MarsSingelton<GameManager>.Instance.globalData.GameLevel)[i];
			_taskUnit.targetID = MarsSingelton<DataManager>.Instance.GetTargetIDByAchievementID(_taskUnit.taskID);
			// For IDs under 300, the achievement system compares progress for the ID's target
			// before the state is read.
			if(_taskUnit.taskID <300) MarsSingelton<GameManager>.Instance.gameAchievement.CampareAchievementByTargetID(MarsSingelton<DataManager>.Instance.GetTargetIDByAchievementID(_taskUnit.taskID));
			_taskUnit.taskState = MarsSingelton<DataManager>.Instance.GetAchievementState(_taskUnit.taskID);
			CDebug.Log.Message("the tase " + _taskUnit.taskID + " state : " + _taskUnit.taskState);
			switch(_taskUnit.taskState){
				case 0:
					_doingList.Add(_taskUnit);break;
				case 1:
					_readyList.Add(_taskUnit);break;
				case 2:
					_finishList.Add(_taskUnit);break;
			}
			
		}
		// Display order is claimable (1) first, then claimed (2), then in progress (0); for
		// example, states 0, 2, 1 become 1, 2, 0. Within each bucket the level's ID order is kept.
		for(int i=0; i < _readyList.Count;i++){
			_achievementList.Add(_readyList[i]);
		}
		for(int i=0; i < _finishList.Count;i++){
			_achievementList.Add(_finishList[i]);
		}
		for(int i=0; i < _doingList.Count;i++){
			_achievementList.Add(_doingList[i]);
		}
		_readyList.Clear();
		_finishList.Clear();
		_doingList.Clear();
		for(int i=0; i < itemCount;i++){
			ItemInfo newItem = new ItemInfo();
			// Each row is a clone of tempItem, parented to this grid and given zero position and
			// unit scale before the grid places it.
			newItem.item = Instantiate(tempItem) as Transform;
			newItem.item.parent = myTransform;
			newItem.item.localPosition = Vector3.zero;
			newItem.item.localScale = Vector3.one;	
			newItem.itemController = newItem.item.GetComponent<CItemTask>();
			
			CreateIcon(newItem.itemController,_achievementList[i].targetID);
			InitItemInfos(newItem.itemController,_achievementList[i].taskID);

			newItem.itemController.btnFinish.parentItem = newItem.itemController;
			// The handler is attached only when the button has none, so ClickItemFinish is never
			// added twice to the same button.
			if(newItem.itemController.btnFinish.OnClickFinish ==null){
				newItem.itemController.btnFinish.OnClickFinish += ClickItemFinish;	
			}
					
			uiGrid.AddChild(newItem.item);
			items.Add(newItem);
			yield return null;
		}
		yield return null;
		
		// Toggling each row inactive and active again re-runs its components' OnDisable and
		// OnEnable once all rows are in the grid.
		for(int i=0; i < items.Count;i++){
			items[i].item.gameObject.SetActive(false);
			items[i].item.gameObject.SetActive(true);
		}
		yield return null;
		if(OnInitEnd != null){
			OnInitEnd();
		}
	}
	
	/// <summary>
	/// Fills one row from DataManager: the award amount and icon, the target count, the state icon,
	/// and the current count with its progress bar.
	/// </summary>
	void InitItemInfos(CItemTask itemController,int theAchievementID){
		itemController.InitAward(MarsSingelton<DataManager>.Instance.GetAchievementAwardType(theAchievementID),
		MarsSingelton<DataManager>.Instance.GetAchievementAwardCount(theAchievementID));
		CreateAwardIcon(itemController,MarsSingelton<DataManager>.Instance.GetAchievementAwardType(theAchievementID),
		MarsSingelton<DataManager>.Instance.GetAchievementAwardCount(theAchievementID));
		
		
		int _targetID = MarsSingelton<DataManager>.Instance.GetTargetIDByAchievementID(theAchievementID);
		itemController.TargetCount = MarsSingelton<DataManager>.Instance.GetTargetCountByAchievementID(theAchievementID);
		itemController.ItemState = MarsSingelton<DataManager>.Instance.GetAchievementState(theAchievementID);
		// Only in-progress tasks show live counts, and the target ID picks the source. 101–118 map
		// to enemy indices 0–17, 201–203 to boss indices 0–2, 301 to best score, 302 to total
		// score and 401 to role fight count; for example, target 105 reads GetKilledEnemyCount(4).
		// Other IDs leave CurrentCount as it was.
		if(MarsSingelton<DataManager>.Instance.GetAchievementState(theAchievementID) == 0){
			if(_targetID >= 101 && _targetID <= 118){
				itemController.CurrentCount = MarsSingelton<DataManager>.Instance.GetKilledEnemyCount(_targetID-101);
			}
			else if(_targetID >= 201 && _targetID <= 203){
				itemController.CurrentCount = MarsSingelton<DataManager>.Instance.GetKilledBossCount(_targetID - 201);
			}
			else if(_targetID == 301){
				itemController.CurrentCount = MarsSingelton<GameRecord>.Instance.BestScore;
			}
			else if(_targetID == 302){
				itemController.CurrentCount = MarsSingelton<GameRecord>.Instance.TotalScore;
			}
			else if(_targetID == 401){
				itemController.CurrentCount = MarsSingelton<DataManager>.Instance.RoleFightCount;
			}
			// Progress is current over target as a float; for example, 3 of 12 kills gives a fill
			// of 0.25.
			itemController.SetTaskProgress(itemController.CurrentCount*1.0f/MarsSingelton<DataManager>.Instance.GetTargetCountByAchievementID(theAchievementID)*1.0f);
			
		}
		else{
			// Claimable and claimed tasks show the full target count and a full bar.
			itemController.CurrentCount = MarsSingelton<DataManager>.Instance.GetTargetCountByAchievementID(theAchievementID);
			itemController.SetTaskProgress(1);
		}
		// The claim button sends this ID back to ClickItemFinish in its event args.
		itemController.btnFinish.achievementID = theAchievementID;
	}

	
	void ClickItemFinish(object sender,GameAchievement.AchievementAwardArgs e){
		
		//play sound
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(soundGet);
		// Award type 0 adds the award count to HolyCount and type 1 adds it to GemCount.
		switch(MarsSingelton<DataManager>.Instance.GetAchievementAwardType(e.achievementID)){
			case 0:
				MarsSingelton<GameRecord>.Instance.HolyCount+=MarsSingelton<DataManager>.Instance.GetAchievementAwardCount(e.achievementID);

				
				break;
			case 1:
				MarsSingelton<GameRecord>.Instance.GemCount+=MarsSingelton<DataManager>.Instance.GetAchievementAwardCount(e.achievementID);

				break;
			case 2:
				switch(MarsSingelton<DataManager>.Instance.GetAchievementAwardCount(e.achievementID)){
					case 0:
					
					
					break;
					
					case 1:
					
					break;
					
					case 2:
					break;
					
				}
				
				break;
		}
		// sender is the row's CItemTask, passed as parentItem by CBtnFinishTask; state 2 switches
		// the row to its completed icon.
		CItemTask _item = sender as CItemTask;
		_item.ItemState = 2;
		// When FinishAchievement returns true and the level is not 7, closing the panel will also
		// run ChooseNextLevel and then UpgradeGift.
		if(MarsSingelton<GameManager>.Instance.gameAchievement.FinishAchievement(e.achievementID) && MarsSingelton<GameManager>.Instance.globalData.GameLevel!= 7){
			btnClose.OnCloseTask += (MarsSingelton<UIManager>.Instance.mainController as CMainController).ChooseNextLevel;
			btnClose.OnCloseTask += (MarsSingelton<UIManager>.Instance.mainController as CMainController).UpgradeGift;
		}
		
		
	}
	
	/// <summary>
	/// Replaces the row's target icon with a clone of the prefab that targetInfos matches to the
	/// ID, placed under pointMain. Setting TargetID also shows the kill icon for IDs under 300.
	/// </summary>
	void CreateIcon(CItemTask _parentItem,int _TargetID){
		if(_parentItem.mainIcon!= null){
			Destroy(_parentItem.mainIcon.gameObject);
		}
		_parentItem.TargetID = _TargetID;
		_parentItem.mainIcon = Instantiate(GetIcon(_TargetID))as Transform;
		
		_parentItem.mainIcon.parent = _parentItem.pointMain;
		_parentItem.mainIcon.localPosition = Vector3.zero;
		_parentItem.mainIcon.localScale = Vector3.one;	
	}
	
	void CreateAwardIcon(CItemTask _parentItem,int _awardType,int _awardCount){
		if(_parentItem.awardIcon!= null){
			Destroy(_parentItem.awardIcon.gameObject);
		}
		// Types 0 and 1 index awardIcons directly; for type 2 the award count is added to the
		// index, so type 2 with count 1 uses awardIcons[3].
		if(_awardType < 2){
			_parentItem.awardIcon = Instantiate(GetAwardIcon(_awardType))as Transform;
		}
		else{
			_parentItem.awardIcon = Instantiate(GetAwardIcon(_awardType+_awardCount))as Transform;
		}
		
		
		_parentItem.awardIcon.parent = _parentItem.pointAward;
		_parentItem.awardIcon.localPosition = Vector3.zero;
		_parentItem.awardIcon.localScale = Vector3.one;	
	}

	public void GetAward(int _itemIndex){
		
	}
	
	/// <summary>
	/// Linear search of targetInfos; returns the first matching icon, or null when no entry has the
	/// ID.
	/// </summary>
	public Transform GetIcon(int _targetID){
		for(int i=0; i <targetInfos.Length ;i++){
			if(targetInfos[i].targetID == _targetID) return targetInfos[i].targetIcon;
		}
		
		return null;
	}
	
	Transform GetAwardIcon(int _awardType){
		Transform _icon = null;
		_icon = awardIcons[_awardType];
		return _icon;
	}
	
	/// <summary>
	/// For each row, destroys both icons, hides the kill icon and clears the row's icon references,
	/// then removes the row from the grid and destroys it. The list is emptied afterwards so Init
	/// can rebuild it.
	/// </summary>
	public void Exit(){
		for(int i=0; i <items.Count ;i++){
			Destroy(items[i].itemController.mainIcon.gameObject);
			Destroy(items[i].itemController.awardIcon.gameObject);
			items[i].itemController.killIcon.SetActive(false);
			items[i].itemController.Reset();
			uiGrid.RemoveChild(items[i].item);
			Destroy(items[i].item.gameObject);	
		}
		items.Clear();
	}
	
	
}
