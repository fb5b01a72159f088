/*
 * Brings in the attire tab's grid with a slide. Init resets the scroll view, puts the grid at its
 * start point and initializes the grid. The grid's completion callback then moves it to the target
 * point with iTween over half a second.
 */
using System.Collections.Generic;
using UnityEngine;

public class CTabAttire : CTab
{
    public CGunGrid itemGrid;
    public Transform gridTrans;
    public Transform gridStartPos;
    public Transform gridTargetPos;
    public UIScrollView scrollView;

    private List<Transform> currentItems = new List<Transform>();

    public override void Init()
    {
        base.Init();
        InitGrid();
    }

    void InitGrid()
    {
        if (gridTrans == null) return;

        scrollView.ResetPosition();
        gridTrans.position = gridStartPos.position;
        // InitGridEnd is passed as a callback, so the slide starts when the grid invokes it rather
        // than right away.
        itemGrid.Init(InitGridEnd);
    }

    void InitGridEnd()
    {
        iTween.MoveTo(gridTrans.gameObject, iTween.Hash("position", gridTargetPos, "easeType", "easeInOutSine", "time", 0.5f));
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Exit()
    {
        scrollView.ResetPosition();

        itemGrid.Exit();

        base.Exit();
    }

}
