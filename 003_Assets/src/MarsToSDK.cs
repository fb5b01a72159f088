/*
 * Starts a native video through _popVideo after saving character data, and pauses music while it
 * plays. ShowFail and ShowSucceed both resume the music. Success also adds five gems and shows the
 * gem popup.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections;

public class MarsToSDK : MarsBehaviour
{
	#region 内购
	[DllImport("__Internal")]
	private static extern bool _popVideo();
	public static void PopViedo ()
	{
		MarsSingelton<DataManager>.Instance.SaveCharacterData();
		_popVideo ();
		MarsSingelton<AudioManager>.Instance.PauseMusicOnAD();
	}
	

	//失败
	public void ShowFail ()
	{
		MarsSingelton<AudioManager>.Instance.ResumeMusicOnAD();
	}
	
	//成功
	public void ShowSucceed ()
	{
		MarsSingelton<AudioManager>.Instance.ResumeMusicOnAD();
		MarsSingelton<DataManager>.Instance.RoleGemCount += 5;
		StartCoroutine(ShowGemItem());
		// Saves right away only in the Menu or End states; in other states the added gems stay in
		// memory here.
		if(MarsSingelton<GameManager>.Instance.GetGameState()==GameState.Menu||MarsSingelton<GameManager>.Instance.GetGameState()==GameState.End) {
			MarsSingelton<DataManager>.Instance.SaveCharacterData();
		}
	}
	
	private IEnumerator ShowGemItem() {
		// The gem popup appears 0.3 seconds after the gems are added.
		yield return new WaitForSeconds(0.3f);
		MarsSingelton<UIManager>.Instance.ShowFiveGemItem();
	}
	#endregion
	
}
