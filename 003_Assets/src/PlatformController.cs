/*
 * Runs one platform as a singleton state machine in Update. pState 0 is idle. State 1 rises at 5
 * units per second to y 0. State 2 waits. State 3 sinks until below y -2, then despawns the
 * platform. CallPlatform spawns a timed platform and replaces any current one. CallStaticPlatform
 * spawns one that holds in state 2 until ReleaseStaticPlatform clears the flag; the wait then runs
 * against the last targetDuration. Reset despawns the platform at once and returns to idle.
 */
using UnityEngine;

public class PlatformController : MarsSingelton<PlatformController>
{
    public Transform platformTrans;
    private Transform curPlatformTrans;
    private float curHideTime;
    private float targetDuration;
    private int pState;
    private bool isStaticPlatform;

    public void Reset()
    {
        // Despawns any live platform and clears curPlatformTrans.
        if (curPlatformTrans != null)
        {
            CTransform.Despawn(curPlatformTrans);
            curPlatformTrans = null;
        }
        pState = 0;
        curHideTime = 0;
        if (isStaticPlatform)
        {
            isStaticPlatform = false;
        }
    }

    /// <summary>
    /// 显示平台
    /// </summary>
    /// <param name="_duration">显示时间</param>
    public void CallPlatform(float _duration)
    {
        // While a static platform is up, timed calls are ignored.
        if (isStaticPlatform)
        {
            return;
        }
        if (curPlatformTrans != null)
        {
            CTransform.Despawn(curPlatformTrans);
        }
        // Spawned at y -3, so the rise to 0 takes 3 / 5 = 0.6 s. The hold then lasts _duration
        // seconds, and the drop to below -2 takes about 0.4 s.
        curPlatformTrans = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, platformTrans, new Vector3(0, -3, 3.2f), Quaternion.identity);
        targetDuration = _duration;
        pState = 1;
    }

    public void CallStaticPlatform()
    {
        if (!isStaticPlatform)
        {
            isStaticPlatform = true;
            curPlatformTrans = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, platformTrans, new Vector3(0, -3, 3.2f), Quaternion.identity);
            pState = 1;
        }
    }

    public void ReleaseStaticPlatform()
    {
        if (isStaticPlatform)
        {
            isStaticPlatform = false;
        }
    }

    void EndPlatform()
    {
        pState = 0;
        CTransform.Despawn(curPlatformTrans);
        curPlatformTrans = null;
        if (isStaticPlatform)
        {
            isStaticPlatform = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (pState == 0)
        {
            return;
        }
        switch (pState)
        {
            case 1:  //Up
                if (curPlatformTrans.position.y < 0)
                {
                    curPlatformTrans.position += Vector3.up * 5f * Time.deltaTime;
                }
                else
                {
                    // Sets y to exactly 0, because the last upward step can overshoot.
                    CTransform.SetY(curPlatformTrans, 0);
                    curHideTime = 0;
                    pState = 2;
                }
                break;

            case 2:  //Wait
                if (!isStaticPlatform)
                {
                    curHideTime += Time.deltaTime;
                    if (curHideTime >= targetDuration)
                    {
                        pState = 3;
                    }
                }
                break;

            case 3:  //Down
                if (curPlatformTrans.position.y >= -2)
                {
                    curPlatformTrans.position -= Vector3.up * 5f * Time.deltaTime;
                }
                else
                {
                    EndPlatform();
                }
                break;
        }
    }
}
