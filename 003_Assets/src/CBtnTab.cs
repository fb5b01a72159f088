/*
 * A click opens the tab numbered labelIndex on storeController.
 */
using UnityEngine;

public class CBtnTab : MarsBehaviour
{
	public int labelIndex;

	public CUIStoreController storeController;

	private void OnClick()
	{
		storeController.OpenTab(labelIndex);
	}
}
