/*
 * Trigger point for the parkour tutorial. Each frame it compares its own x position with the
 * player character's, and once the character reaches or passes that x, it shows the guide message
 * selected by guideIndex, allows control, slows time and waits for a click. The click calls
 * ResumeGame, which restores time and clears the guide. For every index but 4 it also bans control
 * again; index 4 instead marks the parkour guide as finished, which stops all points from firing.
 */
using UnityEngine;

public class CGuideParkourPoint : MarsBehaviour
{
    //选择对应的引导下标
    public int guideIndex;

    private Transform myTransform;
    private Transform targetTrans;
    /// <summary>
    /// isUsed stops the point from triggering twice and isReset stops ResumeGame from acting twice;
    /// OnEnable clears both only while the parkour guide is unfinished.
    /// </summary>
    private bool isUsed = false;
    private bool isReset = false;

    void Start()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        if (MarsSingelton<GameInfo>.Instance.role != null)
        {
            targetTrans = MarsSingelton<GameInfo>.Instance.role.m_Character;
        }
        if (!GUIDEInfo.HasParkourGuide)
        {
            isUsed = false;
            isReset = false;
        }
    }

    void Update()
    {
        if (GUIDEInfo.HasParkourGuide)
        {
            return;
        }
        if (isUsed)
        {
            return;
        }
        if (targetTrans == null)
        {
            return;
        }
        if (myTransform.position.x <= targetTrans.position.x)
        {
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(null, GUIDEInfo.GUIDE_PARKOUR_MESSAGE[guideIndex], new Vector2(34f, 1.45f), false, false);
            MarsSingelton<GameManager>.Instance.AllowControl();
            MarsSingelton<TimeManager>.Instance.SlowDown();
            MarsSingelton<InputController>.Instance.AddClickEvent(ResumeGame);
            isUsed = true;
        }
    }

    private void ResumeGame()
    {
        if (isReset == false)
        {
            if (guideIndex != 4)
            {
                MarsSingelton<GameManager>.Instance.BanControl();
            }
            else
            {
                GUIDEInfo.HasParkourGuide = true;
            }
            MarsSingelton<TimeManager>.Instance.GrowUp();
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            isReset = true;
        }
    }
}
