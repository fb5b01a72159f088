/*
 * Claim button on one task row. Pressing plays its width tween, and a click hands the row and this
 * button's achievement ID to OnClickFinish.
 */
using UnityEngine;

public class CBtnFinishTask : MarsBehaviour {
	public delegate void ClickDelegate(object sender,GameAchievement.AchievementAwardArgs e);
	public ClickDelegate OnClickFinish;
	
	public TweenAlpha highLightAlpha;
	public TweenWidth tweenWidh;
	public int achievementID;
	public CItemTask parentItem;

	void OnPress(bool isPress){
		if(isPress) tweenWidh.PlayForward();
		else tweenWidh.PlayReverse();
	}
	void OnClick () {
		// Nothing happens without a subscriber, so the highlight replays only when the click was
		// actually handed on.
		if(OnClickFinish != null){
			GameAchievement.AchievementAwardArgs _achievementArgs = new GameAchievement.AchievementAwardArgs();
			_achievementArgs.achievementID = achievementID;
			OnClickFinish(parentItem,_achievementArgs);
			if(highLightAlpha != null){
				highLightAlpha.ResetToBeginning();
				highLightAlpha.PlayForward();
			}
			
		}	
	}
	
}
