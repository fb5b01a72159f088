/*
 * Each frame, scales down and darkens this transform's children according to their distance from
 * the scroll panel centre along the scroll axis. Init caches every child, the UISprite on its
 * first child, and their starting scale and colour, and sets maxOffset to childInvolved cells.
 * Update does nothing until Init has run, and Exit clears the caches.
 */
using UnityEngine;

public class CScrollItemScaleColor : MarsBehaviour
{
	#region EditorVariables
	public UIGrid grid;//表格
	public UICenterOnChild itemCenter;//ScrollView脚本
	public float adjustScalePower = 0.5f;
	public float adjustColorPower = 0.5f;
	#endregion

	#region PrivateVariables
	private float maxOffset;

	private Vector3[] startScale;
	private Color[] startColor;

	private Transform[] items;
	private UISprite[] sprites;

	private Vector3 scaleIncreaseBy = Vector3.zero;
	private bool scrollViewIsHorizontal;
	/// <summary>
	/// Number of grid cells spanned by maxOffset, the distance at which the scale factor reaches 1
	/// - adjustScalePower.
	/// </summary>
	private int childInvolved = 8;

	// ModifierStrength，改变强度
	private float modifierScaleStrength;
	private float modifierColorStrength;

	private bool isInit;
	private float distance;
	private float xValue;
	#endregion
	public void Init()
	{
		if (grid == null)
		{
			return;
		}
        if (grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            maxOffset = grid.cellWidth * childInvolved;
            scrollViewIsHorizontal = true;
        }
		else
		{
			scrollViewIsHorizontal = false;
			maxOffset = grid.cellHeight * childInvolved;
		}
		
		Transform centerTransform = transform;
		int childCount = centerTransform.childCount;
		items = new Transform[childCount];
		sprites = new UISprite[childCount];
		startScale = new Vector3[childCount];
		startColor = new Color[childCount];
		
		for (int i = 0; i < childCount; i++)
		{
			Transform item = centerTransform.GetChild(i);
			items[i] = item;
			// Each child must have a child at index 0 that carries a UISprite.
			sprites[i] = item.GetChild(0).GetComponent<UISprite>();
			startScale[i] = item.localScale;
			startColor[i] = sprites[i].color;
		}
		isInit = true;
	}
	
	public void Exit()
	{
		isInit = false;
		items = null;
		sprites = null;
		startScale = null;
		startColor = null;
	}
	
	private void Update()
	{
		if (!isInit)
		{
			return;
		}
		
		int count = items.Length;
		for (int i = 0; i < count; i++)
		{
			// Measured along the scroll axis: x when horizontal, y when vertical.
			distance = scrollViewIsHorizontal ? Mathf.Abs(items[i].localPosition.x - itemCenter.GetPanelCenter().x) : Mathf.Abs(items[i].localPosition.y - itemCenter.GetPanelCenter().y);

			// Worked example: cellWidth 100 gives maxOffset 800; distance 400 with power 0.5 gives
			// 1 - 400/800*0.5 = 0.75.
			modifierScaleStrength = 1f - distance / maxOffset * adjustScalePower;
			modifierColorStrength = 1f - distance / maxOffset * adjustColorPower;

			// Colour is updated only inside this check, so when the scale factor drops to 0 or
			// below, both scale and colour keep their last values; z scale is always set to 1.
			if (modifierScaleStrength > 0f)
			{
					items[i].localScale = new Vector3(
						startScale[i].x * modifierScaleStrength,
						startScale[i].y * modifierScaleStrength,
						1f);
					sprites[i].color = new Color(
						startColor[i].r * modifierColorStrength,
						startColor[i].g * modifierColorStrength,
						startColor[i].b * modifierColorStrength,
						startColor[i].a * modifierColorStrength);
            }
		}
	}
}
