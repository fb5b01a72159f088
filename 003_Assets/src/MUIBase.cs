/*
 * Base class with empty virtual press, click, hover and out hooks for subclasses.
 */
using UnityEngine;

public class MUIBase : MonoBehaviour {

	public virtual void OnMPress(){
	}
	public virtual void OnMClick()
	{
	}

	public virtual void OnMPressHover()
	{
	}

	public virtual void OnMOut()
	{
	}
}
