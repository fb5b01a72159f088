/*
 * Base for UI controllers, with empty virtual lifecycle hooks to override.
 */
using UnityEngine;

public class CUIController : BaseView {

	public virtual void Init()
    {
    }
	public virtual void IntoScreen()
	{
	}

	public virtual void OutOfScreen()
	{
	}

	public virtual void Exit()
	{
	}

}
