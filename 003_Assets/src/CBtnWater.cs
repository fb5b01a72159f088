/*
 * Scrolls a texture horizontally by advancing its main texture offset every frame.
 */
using UnityEngine;

public class CBtnWater : MarsBehaviour {
	public int sortOrder = 2;
	public float speed;
	private Transform myTransform;
	private Vector2 waveVector;
	private float x;
	public UITexture a;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		waveVector = new Vector2(0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		// The step is per frame, not per second: with speed 1 the offset grows by 0.01 each frame,
		// so the scroll speed follows the frame rate.
		x += speed*0.01f;
		waveVector = new Vector2(x, 0);
		SetOffset(myTransform,waveVector);
		
	}

	void SetOffset (Transform _obj,Vector2 _offset) {
		a.material.SetTextureOffset("_MainTex", _offset);
		// Toggling the widget off and on makes it rebuild with the new offset.
		a.enabled = false;
		a.enabled = true;
	}
}
