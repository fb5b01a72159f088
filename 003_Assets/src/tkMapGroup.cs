/*
 * Holds map group and item data hidden from the inspector. Items also draw a vertical 9.6-unit
 * gizmo line, but only outside play mode.
 */
using UnityEngine;

public class tkMapGroup : MonoBehaviour {

	[HideInInspector]
	public MapGroup group = new MapGroup();

}
public class tkMapItem : MonoBehaviour {

	[HideInInspector]
	public MapItem item = new MapItem();

	[HideInInspector]
	public GameObject m_goldSpawnManager;

	void OnDrawGizmos()
	{
		if(Application.isPlaying)
		{
			return;
		}
		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(0, 9.6f, 0));
	}

}
