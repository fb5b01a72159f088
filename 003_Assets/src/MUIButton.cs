/*
 * Button that runs one stored delegate each for click, press-hover and out events; OnMPress does
 * nothing.
 */
using UnityEngine;

public class MUIButton : MUIBase {

	/// <summary>
	/// The event delegate.
	/// </summary>
	public delegate void MUIEventDelegate();

	public MUIEventDelegate ClickCallBack;
	public MUIEventDelegate PressHoverCallBack;
	public MUIEventDelegate OutCallBack;
	
	public override void OnMPress ()
	{
	}

	public override void OnMClick ()
	{
		// A missing click handler only logs a message, while missing hover or out handlers are
		// silently ignored.
		if(ClickCallBack != null)
		{
			ClickCallBack();
		}else{
			Debug.Log(" click callback is null");
		}
	}

	public override void OnMPressHover ()
	{
		if(PressHoverCallBack != null)
		{
			PressHoverCallBack();
		}
	}

	public override void OnMOut ()
	{
		if(OutCallBack != null)
		{
			OutCallBack();
		}
	}

	public void SetClickCallBack(MUIEventDelegate theEvent)
	{
		// Clearing first makes each setter replace any earlier handler instead of adding to it.
		ClickCallBack = null;
		ClickCallBack += theEvent;
	}

	public void SetPressHoverCallBack(MUIEventDelegate theEvent)
	{
		PressHoverCallBack = null;
		PressHoverCallBack += theEvent;
	}

	public void SetOutCallBack(MUIEventDelegate theEvent)
	{
		OutCallBack = null;
		OutCallBack += theEvent;
	}


}
