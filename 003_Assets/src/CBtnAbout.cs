/*
 * Drives an Animator's IsPlay integer: Init sets 2 and must run before the others, Exit sets 3,
 * pressing sets 0 and releasing sets 1.
 */
using UnityEngine;

public class CBtnAbout : MarsBehaviour {
	
	private Animator myAnim;
	
	public void Init()
	{
		myAnim=GetInterfaceComponent<Animator>();
		myAnim.SetInteger("IsPlay",2);
	}
	
	public void Exit()
	{
		myAnim.SetInteger("IsPlay",3);
	}

    public void DisableSelf()
    {
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }
	
	void OnPress( bool isPress )
	{
		if(isPress)
		{
			myAnim.SetInteger("IsPlay",0);
		}
		else
		{
			myAnim.SetInteger("IsPlay",1);
		}
		
	}

    private void OnClick()
    {
        
    }
}
