/*
 * Runs the main menu intro. Init plays the moon animation, raises OnUIIn after 0.8 s and loads
 * four sound effects once. BeginPlay plays the building animation and moves this object along
 * paths[0] to paths[5] with iTween; each leg's oncomplete names the next method, which starts the
 * matching character leg and footstep sound. After the last leg, BeginDialogs brings the boss in,
 * shows seven dialogs two seconds apart, sends the boss out, opens the door, runs the final
 * character leg and fades to black to start the game. The skip registered on the first leg stops
 * that coroutine and goes straight to the fade.
 */
using UnityEngine;
using System.Collections;

public class MainSceneController : MarsBehaviour {
	public delegate void UIInDelegate();

	public Animator moonAnim;
	public Animator buildingAnim;
	public Transform moon;
	public Transform building;
	public Transform door;
	public Transform[] paths;
	public MainCharacterController mainCharacter;
	public MainBossController mainBoss;
	public Transform mainBossTrans;
	public Transform point_boss;
	public Transform point_ori_boss;
	
	public TweenScale[] dialogs;

	public TweenPosition doorSwitch;

	private AudioClip sfx_dialog;
	private AudioClip sfx_opendoor;
	private AudioClip sfx_mainmove;
	private AudioClip sfx_bossin;

	
	public UIInDelegate OnUIIn;

	private bool isBossMoveIn=false;

	private TweenScale _curDialog;

	public void Reset()
	{
		ResetDialog ();
		BossMoveOut ();
		doorSwitch.ResetToBeginning ();
		buildingAnim.Play ("BuildingReset");
		moonAnim.Play ("MoonReset");
	
	}

	public void Init()
	{		
		StartCoroutine (StartInAnim ());
		// The clips are cached in fields, so repeated Init calls load each one only once.
		if (sfx_mainmove == null) {			
			sfx_mainmove = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCharacter/CharacterMainFootStep");
		}

		if (sfx_dialog == null) {
			sfx_dialog = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Main_Dialog");
		}

		if (sfx_opendoor == null) {			
			sfx_opendoor = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Main_OpenDoor");
		}

		if (sfx_bossin == null) {			
			sfx_bossin = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Degula_In");
		}
	}

	public void BeginPlay()
	{
		(MarsSingelton<UIManager>.Instance.mainController as CMainController).ReverseAll ();
		BuildingIn ();
		// iTween calls oncomplete by method name on this GameObject, so renaming any step method
		// breaks the chain.
		iTween.MoveTo(gameObject,iTween.Hash("position",paths[0],"easeType",iTween.EaseType.easeInOutSine,"speed",5f,"delay",0.8f,"oncomplete","MoveToOne"));
	}
	
	public void MoveToOne()
	{		
		MarsSingelton<UIManager>.Instance.EnterSkip (SkipToGame);
		mainCharacter.MoveZero ();		
		MarsSingelton<AudioManager>.Instance.PlayObjSfx (sfx_mainmove);
		iTween.MoveTo(gameObject,iTween.Hash("position",paths[1],"easeType",iTween.EaseType.easeInOutSine,"speed",5f,"oncomplete","MoveToTwo"));
	}
	
	public void MoveToTwo()
	{		
		mainCharacter.MoveOne ();		
		MarsSingelton<AudioManager>.Instance.PlayObjSfx (sfx_mainmove);
		iTween.MoveTo(gameObject,iTween.Hash("position",paths[2],"easeType",iTween.EaseType.easeInOutSine,"speed",5f,"oncomplete","MoveToThree"));
	}
	
	public void MoveToThree()
	{		
		mainCharacter.MoveTwo ();		
		MarsSingelton<AudioManager>.Instance.PlayObjSfx (sfx_mainmove);
		iTween.MoveTo(gameObject,iTween.Hash("position",paths[3],"easeType",iTween.EaseType.easeInOutSine,"speed",5f,"oncomplete","MoveToFour"));
	}

	public void MoveToFour()
	{		
		mainCharacter.MoveThree ();		
		MarsSingelton<AudioManager>.Instance.PlayObjSfx (sfx_mainmove);
		iTween.MoveTo(gameObject,iTween.Hash("position",paths[4],"easeType",iTween.EaseType.easeInOutSine,"speed",5f,"oncomplete","MoveToFive"));
	}
	
	public void MoveToFive()
	{		
		mainCharacter.MoveFour ();
		MarsSingelton<AudioManager>.Instance.PlayObjSfx (sfx_mainmove);
		// This leg's callback is the method named MoveSix.
		iTween.MoveTo(gameObject,iTween.Hash("position",paths[5],"easeType",iTween.EaseType.easeInOutSine,"speed",5f,"oncomplete","MoveSix"));
	}

	public void MoveSix()
	{		
		mainCharacter.MoveFive ();	
		MarsSingelton<AudioManager>.Instance.PlayObjSfx (sfx_mainmove);
		// The coroutine is started by name so SkipDialog can stop it with
		// StopCoroutine("BeginDialogs").
		StartCoroutine("BeginDialogs");
	}

	public void EndMove()
	{
		mainCharacter.MoveSix();
	}

	/// <summary>
	/// From start to BeginInitSpawnPool this takes 20 s: 0.5 + 1.5, then seven 2 s dialog waits,
	/// then four 1 s waits.
	/// </summary>
	public IEnumerator BeginDialogs()
	{
		yield return new WaitForSeconds (0.5f);
		BossMoveIn ();
		yield return new WaitForSeconds (1.5f);		
		ShowDialog (0);
		yield return new WaitForSeconds (2.0f);		
		ShowDialog (1);
		yield return new WaitForSeconds (2.0f);
		ShowDialog (2);
		yield return new WaitForSeconds (2.0f);
		ShowDialog (3);
		yield return new WaitForSeconds (2.0f);
		ShowDialog (4);
		yield return new WaitForSeconds (2.0f);
		ShowDialog (5);
		yield return new WaitForSeconds (2.0f);
		ShowDialog (6);
		yield return new WaitForSeconds (2.0f);
		// _curDialog is dialogs[6] at this point, so this hides the last dialog.
		_curDialog.PlayReverse ();
		yield return new WaitForSeconds (1.0f);
		BossMoveOut ();
		yield return new WaitForSeconds (1.0f);
		MarsSingelton<AudioManager>.Instance.PlayObjSfx (sfx_opendoor);
		doorSwitch.PlayForward ();
		yield return new WaitForSeconds (1.0f);
		EndMove ();	
		yield return new WaitForSeconds (1.0f);
		BeginInitSpawnPool ();
		MarsSingelton<UIManager>.Instance.ExitSkip ();
	}

	private void SkipDialog()
	{
		if (_curDialog != null) {
			_curDialog.PlayReverse();
		}
		BossMoveOut ();
		StopCoroutine ("BeginDialogs");
		BeginInitSpawnPool ();
	}

	private void SkipToGame()
	{
		SkipDialog ();
	}

	private void BossMoveOut()
	{
		// The flag makes Reset and SkipDialog safe to call whether or not the boss is in, and it
		// plays the exit clip only once.
		if (isBossMoveIn) {
			isBossMoveIn = false;			
			mainBoss.BossOut ();
		}
	}
	
	public void BossMoveIn ()
	{
		isBossMoveIn = true;		
		mainBoss.BossIn ();
		mainBossTrans.position = point_boss.position;
		MarsSingelton<AudioManager>.Instance.PlayObjSfx (sfx_bossin);
	}
	
	private void ShowDialog(int _dialogIndex)
	{
		// The previous dialog shrinks back before the next one opens.
		if (_curDialog != null) {
			_curDialog.PlayReverse ();
		}
		MarsSingelton<AudioManager>.Instance.PlayObjSfx (sfx_dialog);
		_curDialog = dialogs [_dialogIndex];
		_curDialog.PlayForward ();
	}

	private void ResetDialog()
	{
		if (_curDialog != null) {
			_curDialog.PlayReverse ();
		}
		for(int i=0;i<dialogs.Length;i++){
			// A Y scale of 0 collapses every dialog, wherever its tween stopped.
			dialogs[i].transform.localScale=new Vector3(1f,0f,1f);
		}
	}

	void BeginInitSpawnPool()
	{		
		MarsSingelton<UIManager>.Instance.LoadingBlackIn(()=>{
			// Stop with no arguments ends every iTween, including path legs left running after a
			// skip, before the game starts.
			iTween.Stop();
			MarsSingelton<GameManager>.Instance.BeginStartGame ();
		});
	}
	
	public IEnumerator StartInAnim()
	{
		MoonIn();	
		yield return new WaitForSeconds(0.8f);
		if (OnUIIn != null) {
			OnUIIn();
		}
	}
	
	public void MoonIn()
	{		
		moonAnim.Play ("MoonIn");
	}	
	
	public void BuildingIn()
	{
		buildingAnim.Play ("BuildingIn");
	}
}
