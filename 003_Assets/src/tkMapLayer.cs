/*
 * Holds a MapLayer created with the component and hidden from the inspector.
 */
using UnityEngine;

public class tkMapLayer : MonoBehaviour {

	[HideInInspector]
	public MapLayer mapLayer = new MapLayer();
}
