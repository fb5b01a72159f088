/*
 * ShakeOnce turns shaking on for 0.1 seconds. During that time, Update moves the object on a
 * circle of radius shakeSize around its starting local position at angular speed shakeScale, then
 * snaps it back. The T key triggers a shake.
 */
using UnityEngine;

public class CShakeStartMain : MarsBehaviour
{
    public float shakeSize;
    public float shakeScale;

    Transform myTran;
    Vector3 oriPos;
    Vector3 currentPos;
    public bool isShake;

    void Start()
    {
        myTran = transform;
        // Captured once; since Update writes localPosition every frame, other moves of this
        // transform are overwritten.
        oriPos = myTran.localPosition;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            ShakeOnce();
        }
        ShakeEvent();
    }

    public void ShakeOnce()
    {
        isShake = true;
        C_Invoke(StopShake, 0.1f);
    }

    void StopShake()
    {
        isShake = false;
    }

    void ShakeEvent()
    {
        if (isShake)
        {
            currentPos.x = oriPos.x + shakeSize * Mathf.Sin(Time.time * shakeScale);
            currentPos.y = oriPos.y + shakeSize * Mathf.Cos(Time.time * shakeScale);
            currentPos.z = oriPos.z;
        }
        else
        {
            currentPos = oriPos;
        }
        myTran.localPosition = currentPos;
    }
}
