/*
 * Animates a sprite's fill toward a target fraction of 20 collected items. Start registers
 * GetOneHoly with UIManager; each call raises the target by 1/20, and Update moves the shown fill
 * toward it at 5 per second, clamped at the target. On the 20th item it draws the current holy,
 * plays the bottle tween and restarts the count. SetProgress jumps straight to a count without
 * animation.
 */
using UnityEngine;

public class CProgressLiquid : MonoBehaviour {
	public UISprite holySprite;
	public TweenScale bottleTweenScale;
	private bool isInit;
	private float totalGold = 20;
	private float currentGold;
	private float speed = 5;
	private float totalPercent;
	private float currentPercent;
	private GameObject holyGO;
	private Material progressMat;
	
	void Start()
	{
		isInit = false;
		Init();
	}
	
	void Init()
	{
		currentGold = 0;
		totalPercent = 0;
		currentPercent = 0;
		holyGO = this.holySprite.gameObject;
		SetProgressLabel(0);		
		MarsSingelton<UIManager>.Instance.RegisterHolyProgressEvent(GetOneHoly);
		isInit = true;
	}

	void Update()
	{
		if(!isInit)
			return;
		if(currentPercent < totalPercent)
		{
			// At 60 frames per second one step is about 0.083, so a single item's 0.05 gain fills
			// in one frame.
			currentPercent += speed*Time.deltaTime;
			if(currentPercent > totalPercent)
				currentPercent = totalPercent;
			SetProgressLabel(currentPercent);
		}
		if(totalPercent >= 1){
			totalPercent = 0;
		}
	}
	
	//call when get a holy
	void GetOneHoly()
	{
		currentGold ++;
		// Both values are floats, so 7 items give 0.35 instead of an integer 0.
		totalPercent = currentGold/totalGold;
		if(currentGold == totalGold)
		{
			MarsSingelton<UIManager>.Instance.DrawHoly(MarsSingelton<GameInfo>.Instance.GetCurrentHoly());
			bottleTweenScale.PlayForward();
			currentGold = 0;
		}
	}

	public void ResetToBegining(){
		currentPercent = 0;
		SetProgressLabel(currentPercent);
	}

	void SetProgressLabel(float thePercent)
	{
		holySprite.fillAmount = thePercent;
		holySprite.enabled = false;
		holySprite.enabled = true;
	}

	//setting progress when out of combat room
	public void SetProgress(int _curCount){
		currentGold = _curCount;
		totalPercent = currentGold/totalGold;
		currentPercent = totalPercent;
		SetProgressLabel (currentPercent);
	}
}
