/*
 * Displays one achievement row: target and current counts, award amount, progress fill and a state
 * icon. The property setters redraw their numbers as values arrive. TargetCount must be set before
 * CurrentCount, because the current count's style depends on the target.
 */
using UnityEngine;

public class CItemTask : MarsBehaviour {
	public GameObject killIcon;
	public GameObject doingIcon;
	public GameObject finishIcon;
	public GameObject completeIcon;
	public Transform mainIcon;
	public Transform awardIcon;
	public Transform pointMain;
	public Transform pointRight;
	public Transform pointAward;
	public CBtnFinishTask btnFinish;
	public CUINumber awardNum;
	public CUINumber targetCountNum;
	public CUINumber currentCountNum;
	
	public CUINumber currentCountNumR;
	
	public GameObject guideGo;
	public UISprite progressSprite;
	
	int targetCount;
	int currentCount;
	int itemState;
	
	public void SetTaskProgress(float _num){
		progressSprite.fillAmount = _num;
	}
	
	/// <summary>
	/// Write-only; IDs under 300 turn the kill icon on, and other values leave it as it was.
	/// </summary>
	public int TargetID{
		
		set{
			if(value < 300){
				killIcon.SetActive(true);
			}
		}
	}
	
	public void InitAward(int _awardType,int _awardCount){
		
		// Type 2 awards always show 1; other types show their count.
		if(_awardType != 2) DrawAwardNum(_awardCount);
		else DrawAwardNum(1);
	
	}
	public int TargetCount{
		
		
		set{
			targetCount = value;
			DrawTargetCountNum(targetCount);
		}
	}
	public int CurrentCount{
		get{
			return currentCount;
		}
		
		set{
			currentCount = value;

			DrawCurrentCountNum(currentCount);
		}
	}
	
	void DrawCurrentCountNum(int _currentCount){
		currentCountNum.Reset();
		currentCountNumR.Reset();

		// A count at or above the target is drawn with currentCountNum and a lower one with
		// currentCountNumR. Both are cleared first, so only one of them shows.
		if(_currentCount >= targetCount){

			currentCountNum.DrawUINumber(_currentCount);
		}
		else{
			
	
			currentCountNumR.DrawUINumber(_currentCount);
		}
	}
	public int ItemState{
		
		get{
			return itemState;
		}
		
		// All three state icons are hidden first, so exactly one shows for states 0–2. In level 0
		// a claimable row also shows the guide object.
		set{
			doingIcon.SetActive(false);
			finishIcon.SetActive(false);
			completeIcon.SetActive(false);
			itemState = value;
			switch(value){
				case 0:
					doingIcon.SetActive(true);break;
				case 1:
					finishIcon.SetActive(true);
					if(MarsSingelton<GameManager>.Instance.globalData.GameLevel == 0){
						ShowGuideGo();
					}
					break;
				case 2:
					completeIcon.SetActive(true);break;
			}
		}
	}
	public void DrawAwardNum(int _num){
		awardNum.DrawUINumber(_num);
	}
	
	void DrawTargetCountNum(int _num){
		targetCountNum.DrawUINumber(_num);
	}
	
	public void ShowGuideGo(){
		guideGo.SetActive(true);
	}
	/// <summary>
	/// Only drops the icon references; the caller has to destroy the icons first.
	/// </summary>
	public void Reset(){
		mainIcon=null;
		awardIcon=null;
	}
	

	
}
