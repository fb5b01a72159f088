using UnityEngine;

public class CTextureUVAnim : MonoBehaviour {
	public UITexture tex;

	public float speed;
	
	private float offsetX;
	
	// Update is called once per frame
	void Update () {
		if(!tex) return;

		// Speed is in texture widths per second. offsetX only accumulates and is never wrapped.
		offsetX += speed*Time.deltaTime;

		tex.uvRect = new Rect(offsetX, 0, 1,1);
	}
}
