/*
 * Base store label that Init marks as initialised but inactive.
 */
using UnityEngine;

public class CStoreLabel : MonoBehaviour 
{    
    protected bool isInit;
    protected bool isActive;

    public virtual void Init()
    {
        isActive = false;
        isInit = true;
    }

}
