/*
 * Yes/no confirmation popup. OpenView stores the action to run on yes, shows panelGo and scales it
 * in. Awake binds both buttons to DoReconfirm, and a ReconfirmArgs flag tells them apart. Yes runs
 * the stored action; either answer then scales the popup out and hides it after 0.2 seconds of
 * real time.
 */
using System.Collections;
using UnityEngine;

using System;
using System.Collections.Generic;

public class CPurchaseHolyReconfirm : BaseView
{
    public GameObject btnYes;

    public GameObject btnNo;

    public TweenScale twScale;

    public GameObject panelGo;

    public Action onReconfirmYes;

    void Awake()
    {
        QuickAddCBtnPressEvent(btnYes);
        QuickAddCBtnPressEvent(btnNo);

        ReconfirmArgs args1 = new ReconfirmArgs();
        args1.isReconfirmYes = true;
        AddCBtnClickEvent(btnYes, DoReconfirm, args1);

        ReconfirmArgs args2 = new ReconfirmArgs();
        args2.isReconfirmYes = false;
        AddCBtnClickEvent(btnNo, DoReconfirm, args2);
    }

    public void OpenView(Action _action)
    {
        // Overwrites any earlier action, so only the latest caller's action runs on yes.
        onReconfirmYes = _action;
        panelGo.SetActive(true);
        twScale.PlayForward();
    }

    private void DoReconfirm(object sender,EventArgs e)
    {
        bool m_IsReconfirmYes = (e as ReconfirmArgs).isReconfirmYes;

        if (m_IsReconfirmYes)
        {
            if (onReconfirmYes != null)
            {
                onReconfirmYes();
            }
            CloseView();
        }
        else
        {
            CloseView();
        }
    }

    private void CloseView()
    {
        twScale.PlayReverse();
        StartCoroutine(HandleHide());
    }

    private void DoHide()
    {
        panelGo.SetActive(false);
    }

    /// <summary>
    /// Counts real time, so the panel still hides when Time.timeScale is zero, which would stall
    /// scaled waits.
    /// </summary>
    private IEnumerator HandleHide()
    {
        float _time = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - _time < 0.2f)
        {
            yield return null;
        }
        panelGo.SetActive(false);
    }

    public class ReconfirmArgs : EventArgs
    {
        public bool isReconfirmYes;
    }
}
