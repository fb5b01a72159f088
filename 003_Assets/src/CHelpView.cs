/*
 * Help panel: Open activates the container and plays its tween forward, and the close button
 * reverses the tween.
 */
using UnityEngine;
using System.Collections;

public class CHelpView : BaseView  
{
	public GameObject btnClose;
	public UITweener twContainer;
	public GameObject container;
	
	void Awake()
	{
		AddCBtnClickEvent(btnClose, Close);
	}
	
	public void Open()
	{
		container.SetActive(true);
		twContainer.PlayForward();
	}
	
	void Close(System.Object sender, System.EventArgs e)
    {
		if (twContainer != null) twContainer.PlayReverse();
		
		StartCoroutine(DoHide());
	}
	
	IEnumerator DoHide()
	{
		// Real time is used, so the 0.2 second wait is not scaled by Time.timeScale.
		float _time = Time.realtimeSinceStartup;
		
		while(Time.realtimeSinceStartup - _time < 0.2f)
		{
			yield return true;
		}
		
		// The container is deactivated only after the 0.2 second wait.
		container.SetActive(false);
	}
}
