/*
 * Drives a purchase confirmation panel with four price options, each showing a holy-water cost and
 * a gem cost. Open fills the cost labels, drawing each into the red label when the owner's stock
 * falls short. It binds Yes to close and report the choice, and binds No to close with a failure
 * flag. Close unbinds both buttons, reverses the tweens, hides the container after 0.15 seconds
 * and tells onClose whether Yes was chosen. The chosen option lives in selectedIndex, which the
 * option buttons bound in Awake set.
 */
using UnityEngine;
using System;

public class CPayReconfirm : BaseView
{

    public delegate void OnFailedDelegate(bool isFailed);
    public delegate void OnSucceed(int _index,EventArgsDefine.GoodsArgs e, int _selected);

    public OnSucceed onSucceed;
    public OnFailedDelegate onClose;
    public GameObject container;
    public GameObject btnYes;
    public GameObject btnNo;
    public TweenAlpha twAlpha;
    public TweenPosition twPos;

    bool isYes = false;

    public BtnSelect[] btnSelects;

    int selectedIndex;

    void OnEnable()
    {
        // Each enabling resets the choice to option 0 and assumes Yes until No is pressed.
        isYes = true;
        FreshSelected(0);
    }
    public void Open(int _index, OnSucceed _event, EventArgsDefine.GoodsArgs e,bool _isGun)
    {
        isYes = true;
        container.SetActive(true);
        if (twAlpha != null)
        {
            twAlpha.PlayForward();
        }
        if (twPos != null)
        {
            twPos.PlayForward();
        }

        int _holyCount = MarsSingelton<DataManager>.Instance.GetHolyCount();
        int _gemCount = MarsSingelton<DataManager>.Instance.GetGemCount();
        // e.holycount and e.gemcount need at least btnSelects.Length entries. Example: holding 50
        // holy water against a cost of 80 draws 80 in lbHolyR. All four labels are reset before
        // one of each pair is drawn.
        for (int i = 0; i < btnSelects.Length; i++)
        {
            btnSelects[i].lbHoly.Reset();
            btnSelects[i].lbHolyR.Reset();
            btnSelects[i].lbGem.Reset();
            btnSelects[i].lbGemR.Reset();

            if (_holyCount >= e.holycount[i])
            {
                btnSelects[i].lbHoly.DrawUINumber(e.holycount[i]);
            }else{
                btnSelects[i].lbHolyR.DrawUINumber(e.holycount[i]);
            }

            if (_gemCount >= e.gemcount[i])
            {
                btnSelects[i].lbGem.DrawUINumber(e.gemcount[i]);
            }else{
                btnSelects[i].lbGemR.DrawUINumber(e.gemcount[i]);
            }
        }
        
        // The fourth option is hidden unless _isGun is set and _index is 2, 4, 6 or 9.
        btnSelects[3].btnSelected.SetActive(false);
        if (_isGun)
        {
            if (_index == 2 || _index == 4 || _index == 6 || _index == 9)
            {
                btnSelects[3].btnSelected.SetActive(true);
            }
        }
        onSucceed = _event;
        AddCBtnClickEvent(btnYes, Close, null);
        AddCBtnClickEvent(btnYes, (a,b) =>
                            { _event(_index, e, selectedIndex); }, e);
        // No clears isYes before closing, so onClose receives false.
        AddCBtnClickEvent(btnNo, (a,b) => { isYes = false; Close(this,null); }, null); 
    }
    private void Close(object sender, EventArgs e)
    {
        RemoveCBtnEvent(btnYes, UIEventTriggerType.OnClick);
        RemoveCBtnEvent(btnNo, UIEventTriggerType.OnClick);
        if (twAlpha != null)
        {
            twAlpha.PlayReverse();
        }
        if (twPos != null)
        {
            twPos.PlayReverse();
        }
        C_Invoke(Deactive, .15f);
        if (onClose != null)
        {
            onClose(isYes); 
        }
        
    }

    private void Deactive()
    {
        container.SetActive(false);
    }

    [Serializable]
    public class BtnSelect
    {
        /// <summary>
        /// 选择按钮
        /// </summary>
        public GameObject btnSelected;
        /// <summary>
        /// 选择标志
        /// </summary>
        public GameObject selectedGo;
        /// <summary>
        /// 圣水数
        /// </summary>
        public CUINumber lbHoly;
        /// <summary>
        /// 圣水数(红)
        /// </summary>
        public CUINumber lbHolyR;
        /// <summary>
        /// 钻石数
        /// </summary>
        public CUINumber lbGem;
        /// <summary>
        /// 钻石数(红)
        /// </summary>
        public CUINumber lbGemR;
    }

    private void Awake()
    {
        QuickAddCBtnPressEvent(btnYes);
        QuickAddCBtnPressEvent(btnNo);
        // The count is fixed at four, so btnSelects must hold at least four entries; each button
        // carries its own index in an IntArgs.
        for (int i = 0; i < 4; i++)
        {
           EventArgsDefine.IntArgs _e = new  EventArgsDefine.IntArgs();
           _e.intArgs = i;
            QuickAddCBtnPressEvent(btnSelects[i].btnSelected);
            AddCBtnClickEvent(btnSelects[i].btnSelected, DoSelected, _e);
        }
    }

    void FreshSelected(int _index)
    {
        // Hides the old marker before showing the new one, so only one option appears selected.
        btnSelects[selectedIndex].selectedGo.SetActive(false);
        selectedIndex = _index;
        btnSelects[selectedIndex].selectedGo.SetActive(true);    
    }

    void DoSelected(System.Object sender, EventArgs e)
    {
        int _index = (e as EventArgsDefine.IntArgs).intArgs;
        FreshSelected(_index);
    }

	/// <summary>
	/// _type picks which button gets _action: 0 is No, 1 is Yes, and 2 to 5 are option buttons 0 to
	/// 3; other values bind nothing.
	/// </summary>
	public void SetOnCommit (Action _action,int _type)
	{
		EventArgs _e = new EventArgs ();
		switch (_type) {
		case 0:
			AddCBtnClickEvent (btnNo, (a, b) => {
				_action ();
			}, _e);
			break;
		case 1:
			AddCBtnClickEvent (btnYes, (a, b) => {
				_action ();
			}, _e);
			break;
		case 2:
			AddCBtnClickEvent (btnSelects [0].btnSelected, (a, b) => {
				_action ();
			}, _e);
			break;
		case 3:
			AddCBtnClickEvent (btnSelects [1].btnSelected, (a, b) => {
				_action ();
			}, _e);
			break;
		case 4:
			AddCBtnClickEvent (btnSelects [2].btnSelected, (a, b) => {
				_action ();
			}, _e);
			break;
		case 5:
			AddCBtnClickEvent (btnSelects [3].btnSelected, (a, b) => {
				_action ();
			}, _e);
			break;
		default:
			break;
		}
	}

}
