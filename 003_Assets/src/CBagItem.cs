/*
 * View component for one bag row. Pressing plays the scale tween forward and releasing plays it
 * back. A click builds BagArgs with this row's index and invokes OnClickItem, which CBagGrid sets
 * to its select or lease handler.
 */
using UnityEngine;

public class CBagItem : MarsBehaviour
{
    public delegate void ClickDelegate(object sender, CBagGrid.BagArgs e);
    
    public ClickDelegate OnClickItem;

    /// <summary>
    /// DataManager item index, set by CBagGrid.
    /// </summary>
    public int index;

    public Transform iconPoint;

    public CStarDisplay starDisplay;

    public TweenScale itemScaleTween;

    public UIToggle itemToggle;

    public GameObject newObj;

    public GameObject toggleGo;

    private void OnPress(bool isPress)
    {
        if(itemScaleTween == null)
        {
            return;
        }
        if(isPress)
        {
            itemScaleTween.PlayForward();
        }
        else
        {
            itemScaleTween.PlayReverse();
        }
    }

    private void OnClick()
    {
        if(OnClickItem != null)
        {
            CBagGrid.BagArgs args = new CBagGrid.BagArgs();
            args.itemIndex = index;
            OnClickItem(this, args);
        }
    }

    public void ShowStar(int starCount)
    {
        starDisplay.ShowLightStars(starCount);
    }

    public void ShowNew()
    {
        newObj.SetActive(true);
    }
}
