/*
 * A task menu screen: on Init it switches to the task music, fills the task grid, slides the grid
 * in with an ease-out-back tween and briefly locks the close button. Exit resets the scroll view,
 * clears the grid and restores the main music.
 */
using UnityEngine;

public class CUITaskController : CUIController {
    public UIScrollView scrollView;
	public CGridTask itemGrid;
    public Transform gridTrans;
    public Transform gridStartPos;
    public Transform gridTargetPos;
    public BoxCollider btnCloseCollider;

    bool isInit = false;

    public override void Init()
	{
		base.Init();
        MarsSingelton<AudioManager>.Instance.TranslateMusic("BGMusic/BG_UI_Task");
        InitGrid();
        InitGridPos();
        btnCloseCollider.enabled = false;
        // The close button's collider is disabled here; C_Invoke is given 1 for EnableBtnClose,
        // which turns it back on.
        C_Invoke(EnableBtnClose, 1);
	}

    void InitGrid()
    {
        if (gridTrans == null)
            return;
        itemGrid.Init();
    }

    void InitGridPos()
    {
        // Snapping to the start point first makes the slide-in replay from the same place on every
        // open.
        gridTrans.position = gridStartPos.position;
        iTween.MoveTo(gridTrans.gameObject,
            iTween.Hash("position", gridTargetPos, "easeType", "easeOutBack", "time", 0.5f)
            );
    }

	public override void Exit()
	{
		base.Exit();
		scrollView.ResetPosition();
		itemGrid.Exit();
        MarsSingelton<AudioManager>.Instance.TranslateMusic("BGMusic/BG_UI_Main");
        Debug.Log("exit task menu");
	}

    void EnableBtnClose()
    {
        btnCloseCollider.enabled = true;
    }
}
