/*
 * Base lifecycle for a tab: Init caches the transform once and sets isInit, Exit clears that flag,
 * and Reset runs Exit then Init so setup happens again.
 */
using UnityEngine;

public class CTab : MarsBehaviour
{
    protected bool isInit = false;
    protected bool isActive = false;
    protected Transform myTransform;

    /// <summary>
    /// Use Init() instead of Start()
    /// </summary>
    public virtual void Init()
    {
        if (!isInit)
        {
            myTransform = transform;
            isInit = true;
        }
    }

    public virtual void Exit()
    {
        if (isInit)
        {
            isInit = false;
        }
    }

    public virtual void Reset()
    {
        Exit();
        Init();
    }
}
