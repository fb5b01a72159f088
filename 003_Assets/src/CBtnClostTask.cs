/*
 * Close button for the task panel: pressing plays its width tween, and a click closes the second
 * menu, hides the new-task icon and runs any close handlers.
 */
using UnityEngine;

public class CBtnClostTask : MarsBehaviour {
	
	public delegate void ClickDelegate ();
	public ClickDelegate OnCloseTask;
	
	public TweenWidth widTween;
	void OnPress(bool isPress){
		if(isPress) widTween.PlayForward();
		else widTween.PlayReverse();
	}
	
	void OnClick(){
		MarsSingelton<UIManager>.Instance.CloseSecondMenu();
		(MarsSingelton<UIManager>.Instance.mainController as CMainController).UnShowIconNewTask();
		if(OnCloseTask != null){
			OnCloseTask();
		}
	}

}
