/*
 * UI controller for the fight screen; Init only runs the base hook.
 */
using UnityEngine;

public class CUIFightController : CUIController {

   public override void Init ()
   {
       base.Init ();
	}
}
