/*
 * Keeps a circle radius and centre offset, draws it as a red editor gizmo, and swaps both between
 * a mounted and an unmounted preset.
 */
using UnityEngine;

public class CharacterCollider : MarsBehaviour
{
	public float radius;
	public Vector3 adjust;
	public float rectWidth;
	public float rectHeight;
	
	private Transform myTransform;
	
	void OnEnable()
	{
		myTransform = transform;
	}

	void OnDrawGizmos()
	{
		Gizmos.color= Color.red;
		Gizmos.DrawWireSphere(transform.position + adjust, radius);
	}
	
	internal void RideOnMounting()
	{
		radius = 1.63f;
		adjust = new Vector3(0.42f, 1.77f, 0);
	}
	
	internal void OffMounting()
	{
		radius = 0.5f;
		adjust = new Vector3(0, 0.8f, 0);
	}
}
