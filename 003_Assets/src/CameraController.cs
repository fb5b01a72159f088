/*
 * Positions the tk2d game camera. Awake places it from the screen aspect, and myStart binds it to
 * the character taken from the GameManager. While isStatic is set, each Update eases the camera's
 * height toward the character's height. Update and myLateUpdate return early until target is set.
 * myLateUpdate, which something outside must call, is what runs SizeEvent and ShakeEvent, so
 * shakes added by StepShake or ShakeWithTime only move the camera through it. Mirror negates the z
 * offset and turns the camera round, and isMirror tells ExcuteJump which z formula to keep using.
 */
using UnityEngine;

/// <summary>
/// 游戏场景中的摄像机控制
/// </summary>
public class CameraController : MarsSingelton<CameraController> {
    public Transform target;

    public delegate void CameraHandler();
    public delegate void SizeHandler();
    public delegate void ShakeHandler();
    public delegate void MoveHandler(float xValue);

    public CameraHandler CameraState;
    public SizeHandler SizeEvent;
    public ShakeHandler ShakeEvent;
    public MoveHandler MoveEvent;

    public float maxFactor;
    public float factorSpeed;
    
    Transform myTransform;
    GameObject myGO;
    float curFactor;
    float curHeight;
    bool isStatic;
    bool isMirror;
    float screenWidth, screenHeight, screenAspect;
    public float stepShakeDistance;   // 角色步行摄像机上下抖动的幅度

    [HideInInspector]
    public tk2dCamera theTkCamera;   // 相机脚本缓存

    float wantedHeight;
    float currentHeight;
	public float heightdamping = 2.0f;		// 摄像机跳动平滑度
	public float heightoffset = 1.6f;		// 摄像机视野标点线的X偏差值
	public float heightmax = 5.0f;		// 相机最大跳动范围
	public float heightmass = 0.67f;		// 相机可视区域比例（相机有2/1.5范围处于禁视区域， 此系数要依据本系数计算）
    float maxHeight = 14f;
	float shakeDistance;		// 角色步行时相机震动幅度
    Vector3 cameraPosition;
    float mirrorOffset = 11.36f;

    void Awake() {
        screenWidth = Screen.width / 100f;
        screenHeight = Screen.height / 100f;
        screenAspect = screenWidth / screenHeight;
        // Screen pixels are divided by 100, so a 1136x640 screen gives width 11.36, height 6.4 and
        // aspect 1.775, and the camera lands at (5.67, 3.2, -3.2).
        transform.position = new Vector3(5.67f, 5.68f / screenAspect, -5.68f / screenAspect);
    }

    public void myStart() {
        target = MarsSingelton<GameManager>.Instance.characterTransform;
        if (!target) {
            return;
        }
        theTkCamera = GetComponent<tk2dCamera>();
        theTkCamera.usePreCull = false;

        myTransform = transform;
        // x is half the screen width in units, and y is the 3.2 floor that ExcuteJump clamps to.
        myTransform.position = new Vector3(screenWidth / 2f, 3.2f, 0f);
        // heightoffset is set to 3 here whatever value the Inspector holds.
        heightoffset = 3f;
        myGO = gameObject;
        curFactor = 1f;
        mirrorOffset = 11.36f;
        isStatic = true;
        isMirror = false;
        
    }
    
    public void EndCamera() {
        heightoffset = 3f;
        target = null;
        myTransform.position = new Vector3(5.67f, 5.68f / screenAspect, -5.68f / screenAspect);
        myTransform.rotation = Quaternion.EulerAngles(0, 0, 0);
    }

    void Update() {
        if (!target) {
            return;
        }

        if (Input.GetKeyDown(KeyCode.T)) {
            StepShake();
        }

        ExcuteJump();
    }

    // Monster Girl Camera JumpUp Feature
    void ExcuteJump() {
        if (!isStatic) {
            return;
        }

        // With heightoffset 3 and heightmax 5, a character at y 8 gives wanted 1, so the camera
        // eases toward 4.2. The result is clamped to 3.2..4.8, so a character below y 3 cannot
        // drop the camera under 3.2.
        wantedHeight = target.position.y - heightoffset;
        wantedHeight = wantedHeight / heightmax;
        currentHeight = myTransform.position.y;
        currentHeight =
            Mathf.Lerp(currentHeight, 3.2f + wantedHeight,
                       heightdamping * Time.deltaTime);
        if (currentHeight < 3.2) {
            currentHeight = 3.2f;
        }
        if (currentHeight > 4.8) {
            currentHeight = 4.8f;
        }
        if (!isMirror) {
            // x scales with height by the aspect, and z moves by as much as the height rises, so
            // at the 3.2 floor z is 0. The mirrored branch uses the opposite z sign to match
            // Mirror.
            myTransform.position = new Vector3(screenAspect * currentHeight, currentHeight, 3.2f - currentHeight);
        }
        else {
            myTransform.position = new Vector3(screenAspect * currentHeight, currentHeight, -3.2f + currentHeight);
        }
    }

    public void myLateUpdate() {
        if (!target) {
            return;
        }
        if (SizeEvent != null) {
            SizeEvent();
        }
        if (ShakeEvent != null) {
            ShakeEvent();
        }
    }

    // Smooth Follow Camera
    public void UpdateJump() {
        wantedHeight = target.position.y - heightoffset;
        currentHeight = myTransform.position.y;
        // Eases toward the character's height above heightoffset scaled by heightmass, e.g. y 6
        // gives (6-3)*0.67 = 2.01. It then clamps to 0..3.2 and changes only y.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight * heightmass, heightdamping*Time.deltaTime);
        if (currentHeight < 0) {
            currentHeight = 0;
        }
        if (currentHeight > 3.2) {
            currentHeight = 3.2f;
        }
        CTransform.SetY(myTransform, currentHeight);
    }

    // Mirror Camera
    public void Mirror() {
        myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, -myTransform.position.z);
        myTransform.Rotate(Vector3.up, 180);
        isMirror = !isMirror;
    }

    public float GetScreenAspect() {
        return screenAspect;
    }

    public float GetHalfScreenWidth() {
        return screenWidth / 2;
    }

    // Get Screen Aspect to Vertical Benchmark
    public float GetAspectTimes() {
        float _value = screenAspect / 1f;
        return _value;
    }

    public void ShakeWithTime(float _time) {
        // Each call adds another ShakeVertical subscription, so overlapping calls make it run
        // several times per myLateUpdate. Each StopVerticalShake removes one.
        ShakeEvent += ShakeVertical;
        C_Invoke(StopVerticalShake, _time);
    }

    // Make Camera Vertical Shake
    public void StepShake() {
        ShakeEvent += ShakeVertical;
        C_Invoke(StopVerticalShake, 0.2f);
    }

    void ShakeVertical() {
        if (shakeDistance <= 0) {
            // The sign flips on every call, so the camera steps up by |sin(time)| times
            // stepShakeDistance and then down by the same amount. y is never left below 0.
            shakeDistance = Mathf.Abs(Mathf.Sin(Time.time)) * stepShakeDistance;
        }
        else {
            shakeDistance = -shakeDistance;
        }

        myTransform.position += new Vector3(0, shakeDistance, 0);
        if (myTransform.position.y < 0) {
            myTransform.position = new Vector3(myTransform.position.x, 0, myTransform.position.z);
        }
    }

    void StopVerticalShake() {
        // Stop removes shakeDistance only when it is positive; when the last step was downward
        // nothing is removed.
        if (shakeDistance > 0) {
            myTransform.position -= new Vector3(0, shakeDistance, 0);
        }
        // Zeroing makes the next shake start with an upward step.
        shakeDistance = 0;
        ShakeEvent -= ShakeVertical;
    }

    // iTween Move Camera Towards Missle
    public void MoveCameraTo(Vector3 cameraMisslePosition) {
        // Keeps y and z, puts x 5.68 left of the given point and tweens there over one second.
        cameraPosition = new Vector3(cameraMisslePosition.x - 5.68f, myTransform.position.y, myTransform.position.z);
        iTween.MoveTo(myGO, iTween.Hash("position", cameraPosition, "easeType", "easeInOutQuad", "time", 1f));
    }

    public void MoveCameraTo(float _cameraXValue) {
        iTween.MoveTo(myGO,
                         iTween.Hash("position",
                                     new Vector3(_cameraXValue,
                                                 myTransform.position.y,
                                                 myTransform.position.z), "easeType", "easeInOutQuad", "time", 1f));
    }

    public void StaticCamera() {
        isStatic = true;
    }

    public void DeStaticCamera() {
        isStatic = false;
    }
}
