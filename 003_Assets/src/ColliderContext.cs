/*
 * Holds one MapCollider reference; its Operate method has an empty body.
 */
using UnityEngine;

public class ColliderContext {
	public MapCollider collider;

	public ColliderContext(MapCollider _collider)
	{
		collider = _collider;
	}

	public void Operate()
	{

	}
}
