/*
 * Drives one upgradeable item card. Pressing nudges it aside with iTween and fades in a dark mask.
 * Clicking reports its index and its holy and gem cost through OnClickItem, then fires a one-shot
 * guide callback. Once level reaches 5, the card ignores press and click. Callers feed its state
 * through SetItemIndex, SetCost and ShowLevel. When the index matches, UpgradeSucceed plays a
 * light and scale flash, then raises OnCompleteUpgrade through C_Invoke with a 0.3 delay, and Exit
 * cancels a pending Invoke of AnimAddLevel.
 */
using UnityEngine;

public class CItemUpgrade : MarsBehaviour
{
    public delegate void AfterUpgradeDelegate(CItemUpgrade itemUpgrade);
    public AfterUpgradeDelegate OnCompleteUpgrade;

    public delegate void ClickDelegate(object sender, CPurchaseArgs.UpgradeArgs e);
    public event ClickDelegate OnClickItem;

    public delegate void GuideDelegate();
    public GuideDelegate OnGuideEvent;

    private int itemIndex;
    private int itemID;

    private int level;

    private int holyCount;
    private int gemCount;

    private Vector3 startPossition;

    public CLevelDisplay levelDisplay;
    public Transform iconPoint;

    public Transform blackMask;
    public Transform lightMask;

    public TweenAlpha maskAlpha;
    public TweenAlpha lightAlpha;
    public TweenScale tweenScale;

    public UIDragScrollView scrollView;

    public CStarDisplay starDisplay;

    void Start()
    {
        // Tweens left unassigned are looked up instead: the alpha tweens on the mask transforms,
        // the scale tween through GetInterfaceComponent.
        if (maskAlpha == null)
        {
            maskAlpha = blackMask.GetComponent<TweenAlpha>();
        }
        if (lightAlpha == null)
        {
            lightAlpha = lightMask.GetComponent<TweenAlpha>();
        }
        if (tweenScale == null)
        {
            tweenScale = this.GetInterfaceComponent<TweenScale>();
        }

    }

    void OnPress(bool isPress)
    {
        if (level >= 5)
            return;

        if (isPress)
        {
            // The position before the press is stored so the release can move the card back to
            // that spot; the press offset is +10 on x and -15 on y over 0.2.
            startPossition = thisTransform.localPosition;
            iTween.MoveTo(thisGO, iTween.Hash("position", new Vector3(startPossition.x + 10, startPossition.y - 15, startPossition.z), "isLocal", true, "easyType", "easyInQuad", "time", 0.2f));
            maskAlpha.PlayForward();
        }
        else
        {

            iTween.MoveTo(thisGO, iTween.Hash("position", startPossition, "isLocal", true, "easyType", "easyInQuad", "time", 0.2f));
            maskAlpha.PlayReverse();
        }
    }

    void OnClick()
    {
        if (level >= 5)
            return;

        var args = new CPurchaseArgs.UpgradeArgs();
        args.gemCount = this.gemCount;
        args.holyCount = this.holyCount;
        args.goodsIndex = itemIndex;

        if (OnClickItem != null)
        {
            OnClickItem(this, args);

        }

        if (OnGuideEvent != null)
        {
            OnGuideEvent();
            // It is cleared after firing, so the guide callback runs at most once per assignment.
            OnGuideEvent = null;
        }

    }

    public void ShowStar(int starCount)
    {
        starDisplay.ShowLightStars(starCount);
    }

    #region property method

    public int HolyCount
    {
        get { return this.holyCount; }
    }

    public int GemCount
    {
        get { return this.gemCount; }
    }

    public int Level
    {
        get { return this.level; }
    }

    public int ItemID
    {
        get { return itemID; }
        set { itemID = value; }
    }

    public void SetItemIndex(int _Index)
    {
        itemIndex = _Index;
    }

    public int GetItemIndex()
    {
        return itemIndex;
    }

    #endregion

    public void SetCost(int _holy, int _gem)
    {
        CDebug.Log.Message("Set Cost " + _holy + "  " + _gem);
        holyCount = _holy;
        gemCount = _gem;
    }

    public void ShowLevel(int _level)
    {
        level = _level;
        // The display shows one mark more than the stored level: level 0 lights one mark and level
        // 2 lights three.
        levelDisplay.ShowLevel(_level + 1);
    }

    public void AddOneLevel()
    {
        level++;
        levelDisplay.AddOneLevel();
    }

    public Transform GetIconPoint()
    {
        return iconPoint;
    }

    public void UpgradeSucceed(int _goodIndex)
    {
        if (itemIndex == _goodIndex)
        {
            // Both tweens are rewound before playing, so a repeated success replays the flash from
            // the start.
            if (lightAlpha != null && tweenScale != null)
            {
                lightAlpha.ResetToBeginning();
                tweenScale.ResetToBeginning();
                lightAlpha.PlayForward();
                tweenScale.PlayForward();
            }
            this.C_Invoke(this.AnimAddLevel, 0.3f);
        }
    }

    private void AnimAddLevel()
    {
        if (OnCompleteUpgrade != null)
            OnCompleteUpgrade(this);
    }

    public void Exit()
    {
        this.CancelInvoke("AnimAddLevel");
    }

}
