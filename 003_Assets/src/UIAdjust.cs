using UnityEngine;

public class UIAdjust : MonoBehaviour {
    public enum AdjustType{Middle /* scale xy by same*/, Card} /*调节类型*/
    
	public AdjustType type;

    private float deviceWidth;
    private float deviceHeight;

    void Awake() {
        deviceHeight = Screen.height;
	    deviceWidth = Screen.width;
        SetLocalScale();
    }

    void SetLocalScale() {
        // Aspect ratio relative to 16:9. For example, 1920x1080 gives 1.0 and 1024x768 gives 0.75.
        // Scale changes only below 1.0. It is computed once, in Awake.
        float scaleUnit = deviceWidth / deviceHeight / 16 * 9;
        if (scaleUnit < 1f) {
            switch (type) {
            case AdjustType.Middle:
                this.transform.localScale = new Vector3(scaleUnit, scaleUnit, scaleUnit);
                break;
    	    case AdjustType.Card:
                this.transform.localScale = new Vector3(scaleUnit, scaleUnit, 1f);
                break;
            default:
                break;
            }
        }
    }
}
