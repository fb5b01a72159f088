/*
 * Shows the purchase panel with a scale tween and resets its two scroll views. On exit it plays
 * the tween back and then runs the registered exit callbacks once.
 */
using UnityEngine;

public class CUIPurchaseController : CUIController {

    public TweenScale scaleTween;

    public delegate void ExitDelegate();

    public ExitDelegate OnExit;

    public UIScrollView svHoly, svGem;
    
    public GameObject coverGO;

    public override void Init()
    {
        base.Init();
        scaleTween.PlayForward();
        // Removes the DeActive handler that Exit attaches, so opening the panel does not fire the
        // exit callbacks.
        scaleTween.onFinished.Clear();
        C_Invoke(ResetSrollView, 0.15f);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.B))
        {
            ResetSrollView();
        }
    }

    private void ResetSrollView()
    {
        svHoly.ResetPosition();
        svGem.ResetPosition();
    }

    public override void Exit()
    {
        base.Exit();
        ResetSrollView();
        scaleTween.PlayReverse();
        scaleTween.SetOnFinished(DeActive);
    }

    /// <summary>
    /// Runs the callbacks once and then drops them, so a later close needs SetExit or AddExit to be
    /// called again.
    /// </summary>
    public void DeActive()
    {
        if (OnExit != null)
            OnExit();
        OnExit = null;
    }

    /// <summary>
    /// SetExit replaces any existing callbacks, while AddExit appends to them.
    /// </summary>
    public void SetExit(ExitDelegate _event)
    {
        OnExit = null;
        OnExit += _event;
    }

    public void AddExit(ExitDelegate _event)
    {
        OnExit += _event;
    }

    public void ShowWaitCover(bool isShow)
    {
        coverGO.SetActive(isShow);
    }
}
