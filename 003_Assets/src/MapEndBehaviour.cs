/*
 * Draws a green 10-unit upward gizmo line, only when not in play mode.
 */
using UnityEngine;

public class MapEndBehaviour : MarsBehaviour 
{
	private void OnDrawGizmos()
	{
		if(Application.isPlaying)
		{
			return;
		}
		
		Gizmos.color = Color.green;
		
		Gizmos.DrawLine(transform.position,transform.position + new Vector3(0,10.0f,0));
	}
}
