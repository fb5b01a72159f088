/*
 * Shows a ranking panel. Opening it scales the panel in and plays a loading animation for a random
 * time. A coroutine then fills up to ten rows from the rank list, one row per frame, and hides the
 * loading object. Exit stops that coroutine, blanks every row, reverses the scale tween and
 * deactivates the panel half a second later.
 */
using UnityEngine;
using System.Collections;
using Assets._Scripts.GameBase.Data;
using System.Collections.Generic;
using System;

public class CRankView : BaseView {

	public UserDetial[] userDetials;
	public TweenScale twScale;
	public GameObject btnExit;
	
	public GameObject loadingGo;
	public Animator loadingAnim;
	
	[System.Serializable]
	public class UserDetial
	{
		public UILabel lbID;
		public UILabel lbScore;
	}

	void Awake () {
		QuickAddCBtnPressEvent(btnExit);
		AddCBtnClickEvent(btnExit, Exit);
	}
	
	public void OpenView()
	{		
		gameObject.SetActive (true);
		twScale.PlayForward ();		

		// The float overload of Random.Range includes both ends, so the wait is anywhere from 0.5
		// to 2.5 seconds.
		float loadTime=UnityEngine.Random.Range (0.5f,2.5f);
		loadingGo.SetActive(true);
		loadingAnim.Play ("LoadingIn");
		StartCoroutine (WaitForLoading(loadTime));
		
	}
	
	private void ShowDetial()
	{

	}	

	private IEnumerator WaitForLoading(float _time)
	{		
		yield return new WaitForSeconds (_time);		
		ShowDetial ();
		loadingAnim.Play ("LoadingOut");	
		List<RankData> _list=MarsSingelton<DataManager>.Instance.GetRankList();
		// The loop stops at the smallest of ten, the list length and the number of rows, and a
		// null list fills nothing.
		for(int i=0;i<10 && _list != null && i<_list.Count && i<userDetials.Length;i++){
			userDetials[i].lbID.text=_list[i].name;
			userDetials[i].lbScore.text=_list[i].score.ToString();
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		loadingGo.SetActive (false);
	}
	
	private void Exit(object sender,EventArgs e)
	{		
		// Stopping coroutines first keeps a pending WaitForLoading from writing rows after they
		// are cleared below.
		StopAllCoroutines ();
		for (int i=0; i<userDetials.Length; i++) {
			userDetials[i].lbID.text=string.Empty;
			userDetials[i].lbScore.text=string.Empty;
		}
		loadingGo.SetActive(false);
		twScale.PlayReverse ();
		// The object stays active for 0.5 s so the reversed scale tween can still be seen.
		C_Invoke (Hide, 0.5f);
	}
	
	private void Hide()
	{
		gameObject.SetActive (false);
	}
}
