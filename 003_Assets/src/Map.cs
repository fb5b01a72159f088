/*
 * Asset holding a map type, a name, and the map's list of MapLayer entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class Map : ScriptableObject
{
	public MapController.MapType type;

	public string name;

	public List<MapLayer> MapLayers = new List<MapLayer>();
}
