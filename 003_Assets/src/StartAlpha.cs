/*
 * Pulses the sprite found on this object, easing its alpha down toward TargetAlpha and back up
 * toward full opacity in an endless loop, with the colour held at white.
 */
using UnityEngine;


public class StartAlpha : MarsBehaviour {

    public tk2dSprite mySprite;
    private GameObject myGo;
    private bool isForward;
    public float TargetAlpha = 0.5f;
	private float speed = 5f;
	// Use this for initialization

	void Start () {
        mySprite = GetInterfaceComponent<tk2dSprite>();
        myGo = this.gameObject;
        isForward = true;
	}
	
	// Update is called once per frame
	void Update () {

        if (mySprite == null)
            return;

        if (isForward)
        {
            mySprite.color = new Vector4(1 ,1 ,1 , Mathf.Lerp(mySprite.color.a, TargetAlpha, speed * Time.deltaTime));
            // Lerp with a per-frame factor only approaches its target, so the 0.1 margin lets the
            // direction flip. With TargetAlpha 0.5 it turns back at alpha 0.6.
            if (mySprite.color.a <= TargetAlpha+0.1)
                isForward = false;
        }
        else
        {
            mySprite.color = new Vector4(1, 1, 1, Mathf.Lerp(mySprite.color.a, 1, speed * Time.deltaTime));
            if (mySprite.color.a >= 0.9)
                isForward = true;
        }
	}
}
