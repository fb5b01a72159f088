using UnityEngine;

/// <summary>
/// 游戏内解锁列表——猫包
/// </summary>
public class CLbBag : CStoreLabel
{
    // Use this for initialization
    void Start()
    {
        // Init runs once only; skipped if something already initialised this label before Start.
        if (!isInit)
        {
            Init();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing happens per frame until Init has run.
        if (!isInit)
        {
            return;
        }
    }
    public override void Init()
    {
        base.Init();
    }
}
