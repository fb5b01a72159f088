/*
 * A store bag item button. Pressing stretches it with a width tween and releasing reverses it. A
 * click sends its index to the store display controller as a gun or a head attachment, depending
 * on itemType.
 */
using UnityEngine;

public class CBtnBagItem : MonoBehaviour 
{
    public enum ItemType
    {
        Head,
        Gun
    }

	public TweenWidth widthTween;
    public int index;
    public ItemType itemType;

	void OnPress(bool isPress)
	{
		if(isPress)
		{
			widthTween.PlayForward();
		}
		else
		{
			widthTween.PlayReverse();
		}
	}

	void OnClick()
	{
        // Both cases reach the same display controller through the UIManager singleton; only the
        // method called differs.
        switch(itemType)
        {
            case ItemType.Gun:
                CUIStoreController storeController = MarsSingelton<UIManager>.Instance.storeController;
                storeController.displayController.SetUpGun(index);
                       
                break;
            case ItemType.Head:


                CUIStoreController storeController1 = MarsSingelton<UIManager>.Instance.storeController;
                storeController1.displayController.SetHeatAttachment(index);

                break;
        }
	}

    public void SetItemType(ItemType _type)
    {
        itemType = _type;
    }


}
