/*
 * Quit confirmation panel that freezes game time while open; Yes hides it and asks the GameManager
 * to quit, No plays the opening tween in reverse, then hides it, restores time and tells the
 * GameManager the menu closed.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Exit controller.
/// </summary>
public class CUIExitController : BaseView
{
    public GameObject btnYes;
    public GameObject btnNo;
    public TweenScale twOpen;
    /// <summary>
    /// True when timeScale was already 0 on opening, so cancelling leaves that earlier pause in
    /// place.
    /// </summary>
    private bool isPause;

    void Awake()
    {
        QuickAddCBtnPressEvent(btnYes);
        QuickAddCBtnPressEvent(btnNo);
        AddCBtnClickEvent(btnYes, DoQuit, null);
        AddCBtnClickEvent(btnNo, CancelQuit, null);
    }

    void CancelQuit(object sender, EventArgs e)
    {
        twOpen.PlayReverse();
        StartCoroutine(DoCancel());
    }

    IEnumerator DoCancel()
    {
        // Measured in real time because timeScale is 0 here, so scaled time would not advance
        // during the 0.15 s wait.
        float _time = Time.realtimeSinceStartup;
        while ((Time.realtimeSinceStartup - _time) <= 0.15f)
        {
            yield return null;
        }

        gameObject.SetActive(false);
        if (!isPause)
        {
            Time.timeScale = 1;
        }

        MarsSingelton<GameManager>.Instance.QuitExitMenu();
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    void DoQuit(object sender, EventArgs e)
    {
        gameObject.SetActive(false);
        MarsSingelton<GameManager>.Instance.Quit();
    }

    public void OpenView()
    {
        gameObject.SetActive(true);
        twOpen.PlayForward();
        if (Time.timeScale == 0)
        {
            isPause = true;
        }
        else
        {
            isPause = false;
        }
        Time.timeScale = 0f;
    }
}
