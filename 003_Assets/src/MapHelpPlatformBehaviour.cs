using UnityEngine;

public class MapHelpPlatformBehaviour : MonoBehaviour {
	
	public bool isOri;
	private bool isUsed;
	private Transform myTransform ;
	
	void OnEnable(){
		isUsed = false;
		if(myTransform == null) {
			myTransform = transform;
		}
	}
	
	
	void Update () {
		if(isUsed == false){
			// Asks once for the static platform when this object is at or left of x = 0, and only
			// on level 0 outside endless mode.
			if(myTransform.position.x <= 0 && (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 0 && !MarsSingelton<GameInfo>.Instance.IsEndLess)){
				MarsSingelton<PlatformController>.Instance.CallStaticPlatform();
				isUsed = true;
			}
		}
	}
}
