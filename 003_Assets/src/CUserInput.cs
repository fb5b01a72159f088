/*
 * Collects a user name for a chosen save slot and checks it before storing it. Awake starts
 * loading a blocked-word list from a text resource into errorList. Init records the slot, shows
 * the panel and binds the continue button. Continue rejects names that contain a blocked word or a
 * space, or whose weighted length is above 8. Otherwise it writes the name to the slot and to
 * CurID, hides the panel and calls OnContinue. Exit clears OnContinue before hiding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class CUserInput : BaseView
{
    public delegate void ContinueDelegate();
    public ContinueDelegate OnContinue;

    public GameObject btnContinue;
    public GameObject btnExit;
	public GameObject errorGo;
    public UILabel lbInput;
    public UILabel lbError;
    public TweenScale twScale;
    public UIInput uiInput;

	public List<string> errorList = new List<string>();
    #region error massage
    public const string error_lengthmax = "用户名过长";
    public const string error_lengthmin = "用户名过短";

    public const string error_empty = "用户名不能为空";
	public const string error_space = "用户名不能包含空格";

	public const string error_used = "用户名已被使用";
    public const string error_warning = "用户名不可用";
    #endregion
    private int selectIndex; 

    public class testS : List<string>
    {
        public List<string> list;
    }

    private void Awake()
    {
        QuickAddCBtnPressEvent(btnExit);
        AddCBtnClickEvent(btnExit, Exit, null);
		StartCoroutine(ParseErrorStringList());
    }
	IEnumerator ParseErrorStringList()
	{
		TextAsset text = Resources.Load<TextAsset>("Configs/error_string");
		string _errorString = text.text;

		// Splits on '\n' only; each non-empty line then loses its last character, such as the '\r'
		// of a CRLF break, and lines left empty are skipped.
		string[] _errorList = _errorString.Split(new char[]{'\n'});
		for (int i = 0; i < _errorList.Length; i++)
		{
			if (_errorList[i].Length == 0)
				continue;
			_errorList[i] = _errorList[i].Remove(_errorList[i].Length-1);
			if (_errorList[i].Length > 0)
				errorList.Add(_errorList[i]);
		}
		yield return null;
	}

	void Exit(object sender, EventArgs e)
    {
        OnContinue = null;
        Hide();
    }

    private void Hide()
    {
        twScale.PlayReverse();
        C_Invoke(DoHide, .2f);
    }

    private void DoHide()
    {
        gameObject.SetActive(false);
    }

    void Continue(object sender, EventArgs e)
    {
        errorGo.SetActive(false);
        string _input = lbInput.text;
        //屏蔽词检测

        bool _isError = false;
		// Plain substring match, so a blocked word inside a longer name also rejects it.
		for (int i = 0; i < errorList.Count; i++)
        {
            if (_input.Contains(errorList[i]))
            {
                _isError = true;
            }
        }
        // Checks run in order and only the first failure is shown.
        if (_isError)
        {
            Debug.Log("error warning");
            errorGo.SetActive(true);
            lbError.text = error_warning;
        }
        else if (_input.IndexOf(' ') >= 0)
        {
            errorGo.SetActive(true);
            lbError.text = error_space;
        }
        else if(GetStrLength(_input) > 8)
        {
            errorGo.SetActive(true);
            lbError.text = error_lengthmax;        
        }
        else
        {
            // Slot indexes 0 to 2 set the matching global user name; other indexes set only CurID.
            switch (selectIndex)
            {
                case 0:
                    MarsSingelton<GameManager>.Instance.globalData.UsernameOne = _input;
                    break;

                case 1:
                    MarsSingelton<GameManager>.Instance.globalData.UsernameTwo = _input;
                    break;

                case 2:
                    MarsSingelton<GameManager>.Instance.globalData.UsernameThree = _input;
                    break;
                default:
                    break;
            }
            Hide();
            MarsSingelton<GameManager>.Instance.globalData.CurID = _input;
            if (OnContinue != null)
                OnContinue();
        }

    }

    /// <summary>
    /// Characters taking more than one UTF-8 byte count as two, so "ab" plus one CJK character is
    /// 4; the limit of 8 allows eight ASCII characters or four wide characters.
    /// </summary>
    private int GetStrLength(string _str)
    {
        int len = 0;
        for (int i = 0; i < _str.Length; i++)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(_str.Substring(i, 1));
            if (bytes.Length > 1)
            {
                len += 2;
            }
            else
            {
                len++;
            }   
        }
        return len;
    }

    public void Init(int _index)
    {
        selectIndex = _index;

        gameObject.SetActive(true);
        twScale.PlayForward();
        lbInput.text = "输入用户名";
        uiInput.value = "输入用户名";
        // Removes earlier bindings first so each Init rebinds the press effect and Continue
        // afresh.
        RemoveCBtnEvent(btnContinue);
        QuickAddCBtnPressEvent(btnContinue);
        AddCBtnClickEvent(btnContinue, Continue, null);
    }

}
