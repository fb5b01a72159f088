using UnityEngine;
using Spine;

public class Unity2DSpriteAdjust : MonoBehaviour {
	
	private Transform myTrans;
	private float defaultWidth = 1136;
	private float defaultHeight = 640;

	void Awake () {
		myTrans = this.transform;
		
		float perspect = defaultWidth / defaultHeight;

		float mDefaultScreenPrespect = (float)Screen.width / (float)Screen.height;


		Debug.Log (Screen.width + " " + Screen.height + " " + mDefaultScreenPrespect);

		float aspect = mDefaultScreenPrespect / perspect;

		Debug.Log ("the aspect is " + aspect + " " + mDefaultScreenPrespect);

		
		// Local x is multiplied by the screen's width/height ratio relative to the design ratio. On a
		// 1920x1080 screen x stays at about 1.0.
		CTransform.SetLocalScaleX(myTrans, aspect * myTrans.localScale.x);
	}
}
