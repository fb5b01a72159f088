/*
 * A data-entry button that shows a user name, scales its tween forward while pressed and back on
 * release, and on click passes its index to one stored callback; its delete button asks the start
 * controller to reconfirm removal of that index.
 */
using UnityEngine;

public class CBtnData : MarsBehaviour
{
    public delegate void ClickDelegate(int _dataIdex);
    public ClickDelegate OnClickEvent;

    public CStartController startController;
    public CBtnDeleteData btnDelete;

    [HideInInspector]
    public int dataIndex;
    public UILabel lbUserName;
    public TweenScale tScale;

    public void SetUserName(string _name)
    {
        lbUserName.text =  _name;
    }

    void OnPress(bool isPress)
    {
        if (isPress)
        {
            tScale.PlayForward();
        }
        else
        {
            tScale.PlayReverse();
        }
    }

    void OnClick()
    {
        if (OnClickEvent != null)
            OnClickEvent(dataIndex);
    }

    public void SetClickEvent(ClickDelegate _clickEvent, int _dataIndex)
    {
        // Clearing first keeps exactly one click callback.
        OnClickEvent = null;
        OnClickEvent += _clickEvent;
        dataIndex = _dataIndex;
        if (btnDelete !=null)
        {
            btnDelete.SetClickEvent(DeleteData);
        } 
    }

    public void DeleteData()
    {
        startController.ShowReconfirm(dataIndex);
    }
}
