/*
 * Runs the gun list tab: on Init the grid starts at a start anchor and, when CGunGrid reports that
 * it has finished building, slides to its target; Exit resets the scroll and the grid.
 */
using UnityEngine;

public class CTabGuns : CTab
{
	public CGunGrid itemGrid;

	public Transform gridTran;

	public Transform gridTargetPos;

	public Transform gridStartPos;

	public UIScrollView scrollView;

	public override void Init()
	{
		base.Init();
		InitGrid();
	}

	private void InitGrid()
	{
		// Without an assigned grid transform, the grid is neither moved nor built.
		if (gridTran == null)
		{
			return;
		}
		scrollView.ResetPosition();
		gridTran.position = gridStartPos.position;
		itemGrid.Init(InitGridEnd);
	}

	private void InitGridEnd()
	{
		iTween.MoveTo(gridTran.gameObject, iTween.Hash(new object[6] { "position", gridTargetPos, "easeType", "easeInOutSine", "time", 0.5f }));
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
