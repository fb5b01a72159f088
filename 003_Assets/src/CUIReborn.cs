/*
 * Shows a reborn button with its cost. btnType 0 checks the Holy count and btnType 1 checks the
 * Gem count. The cost is drawn on numCostY when the count covers it and on numCostN otherwise, and
 * the button is wired either to pay and reborn or to open the purchase menu. The purchase path
 * hides this button and pauses time. ReturnToReborn, the purchase menu's exit callback, resumes
 * time and re-runs Init, so the cost is checked again against the new balance.
 */
using UnityEngine;

public class CUIReborn : MarsBehaviour {
	public TweenScale btnScale;
	public CUIBtnReborn btnReborn;
	public CUINumber numCostY;
	public CUINumber numCostN;
	public int btnType;

	private int rebornCount=0;
	private int rebornCost;

	private bool isShow;

	public void Init()
	{
		isShow=true;
		btnScale.PlayForward();
		ShowRebornCost();
	}

	public void Exit()
	{
		isShow=false;
		numCostN.Reset();
		numCostY.Reset();
		btnScale.PlayReverse();
	}

	private void ShowRebornCost()
	{
		// rebornCount is set to 5 on every call, so the sixth table entry is always the one used.
		rebornCount=5;
		// A btnType other than 0 or 1 draws no cost and sets no button event.
		switch (btnType) {
		case 0:
			rebornCost=Contant.RebornHolyCost[rebornCount];
			break;
		case 1:
			rebornCost=Contant.RebornCost[rebornCount];
			break;
		}
		ShowRebornCost (rebornCost);
	}

	private void ShowRebornCost(int _cost)
	{
		switch (btnType) {
		case 0:
			if (_cost <= MarsSingelton<GameRecord>.Instance.HolyCount) {
				numCostY.DrawUINumber (_cost);
				btnReborn.SetRebornEvent (RebornCharacter);
			} else {
				numCostN.DrawUINumber (_cost);
				btnReborn.SetRebornEvent (OpenPurchaseMenu);
			}
			break;
		case 1:
			if (_cost <= MarsSingelton<GameRecord>.Instance.GemCount) {
				numCostY.DrawUINumber (_cost);
				btnReborn.SetRebornEvent (RebornCharacter);
			} else {
				numCostN.DrawUINumber (_cost);
				btnReborn.SetRebornEvent (OpenPurchaseMenu);
			}
			break;
		}
	}

	private void RebornCharacter()
	{
		switch (btnType) {
		case 0:
			// The deducted amount is the cost cached by the last ShowRebornCost call.
			MarsSingelton<GameRecord>.Instance.HolyCount-=rebornCost;
			break;
		case 1:
			MarsSingelton<GameRecord>.Instance.GemCount-=rebornCost;
			break;
		}
		MarsSingelton<GameInfo>.Instance.role.m_System.Reborn ();
		MarsSingelton<UIManager>.Instance.EndRebornEvent ();
	}

	private void OpenPurchaseMenu()
	{
		Exit ();
		Time.timeScale=0f;
		MarsSingelton<UIManager>.Instance.OpenPurchaceWithExitEvent(ReturnToReborn);
		MarsSingelton<UIManager>.Instance.EndRebornGuide();
	}

	public void ReturnToReborn()
	{
		Time.timeScale=1f;
		Init ();
	}

	public void Reset()
	{
		// The scale tween is reset only while the button is shown.
		if(isShow){
			btnScale.ResetToBeginning();
		}
	}
}
