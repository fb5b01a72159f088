/*
 * Holds two Map references, plus a default layer number for map elements.
 */
using UnityEngine;

public class tkMap : MonoBehaviour {

	public Map map_edit;
	public Map map_runtime;
	
}
public class tkMapElement : MonoBehaviour {
	public int defaultLayer;
}
