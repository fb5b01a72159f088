/*
 * Singleton that receives payment and exit callbacks and forwards them to Payment. ExitGame
 * freezes time, and OnCancelExitGame restores it.
 */
using UnityEngine;

public class EgamePay : MarsSingelton<EgamePay> {
	
	bool isPause;

	public void OnSuccessed( string _message ) 
	{
		Payment.OnSuccessed(_message);
	}
	
	public void OnFailed( string _message ) 
	{
		Payment.OnFailde(_message);
	}

	public void OnCancel()
	{
		Payment.OnCancel();
	}

	public void OnExitGame()
	{
		Application.Quit();
	}

	public void OnCancelExitGame()
	{
		Time.timeScale = 1.0f;
		MarsSingelton<GameManager>.Instance.QuitExitMenu();
	}

	public void ExitGame()
	{
		Payment.ExitGame();
		Time.timeScale = 0;
	}
	
	
}
