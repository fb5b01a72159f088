/*
 * Tests overlap between a fixed circle or rectangle centered on a transform and the target's
 * collision circle. That circle's center is the target position plus the CharacterCollider adjust
 * offset. myFixedUpdate runs the test for the current type. A hit permanently switches type to
 * Collided, after which nothing is tested again, and callers read the public type to see the hit.
 * A null target falls back to the role's character.
 */
using UnityEngine;
public class MapCollider {
	public ColliderType type;
	private float radius;
	private CharacterCollider targetCollider;

	private float rectWidth;
	private float rectHeight;

	private Transform targetTr;
	private Transform collider;

	private Vector3 colliderPos;
	private Vector3 targetPos;
	
	private Vector2 leftLower;
	private Vector2 leftUp;
	private Vector2 rightLower;
	private Vector2 rightUp;

	public enum ColliderType
	{

		Circle,
		
		Square,
		
		Line,
		
		Collided,
		
	}

	public MapCollider(float _radius, Transform _collider, Transform _targetTr, CharacterCollider _characterCollider)
	{
		type = ColliderType.Circle;
		radius = _radius;
		targetTr = _targetTr;
		collider = _collider;
		targetCollider = _characterCollider;
		colliderPos = Vector3.zero;
		targetPos = Vector3.zero;
	}

	public MapCollider(float _width,float _height,Transform _collider, Transform _targetTr, CharacterCollider _characterCollider)
	{
		type = ColliderType.Square;
		rectWidth = _width;
		rectHeight = _height;
		targetTr = _targetTr;
		collider = _collider;
		targetCollider = _characterCollider;
		colliderPos = Vector3.zero;
		targetPos = Vector3.zero;

	}
	
	/// <summary>
	/// Recomputes the four corners from the current collider position on every test, so a moving
	/// rectangle is tracked.
	/// </summary>
	private void SetPoints()
	{
		if(collider != null)
		{
			leftLower = new Vector2(collider.position.x - rectWidth * 0.5f,collider.position.y - rectHeight * 0.5f);
			
			leftUp = new Vector2(collider.position.x - rectWidth * 0.5f,collider.position.y + rectHeight * 0.5f);
			
			rightLower = new Vector2(collider.position.x + rectWidth * 0.5f,collider.position.y - rectHeight * 0.5f);

			rightUp = new Vector2(collider.position.x + rectWidth * 0.5f,collider.position.y + rectHeight * 0.5f);
		}
	}

	public void myFixedUpdate()
	{
		switch (type) 
		{
		case MapCollider.ColliderType.Circle:
			CircleColliderRun();
			break;
		case MapCollider.ColliderType.Square:
			SquareColliderRun();
			break;
		case MapCollider.ColliderType.Collided:
			break;
		}
	}

	private void CircleColliderRun()
	{
		colliderPos = collider.position;

		if(targetTr == null)
		{
			targetTr = MarsSingelton<GameInfo>.Instance.role.m_Character;
		}

		targetPos = targetTr.position + targetCollider.adjust;

		// Compares squared distances to avoid a square root: radii 1 and 0.5 hit when the centers
		// are at most 1.5 apart, which is 2.25 squared.
		if((targetPos.x - colliderPos.x) * (targetPos.x - colliderPos.x) + (targetPos.y - colliderPos.y) * (targetPos.y - colliderPos.y) <= (radius + targetCollider.radius) * (radius + targetCollider.radius))
		{
			type = ColliderType.Collided;
		}
	}

	private void SquareColliderRun()
	{
		if(targetTr == null)
		{
			targetTr = MarsSingelton<GameInfo>.Instance.role.m_Character;
		}

		SetPoints();

		targetPos = targetTr.position + targetCollider.adjust;
		
		// Each corner check hits when the character's center lies within its radius of that
		// corner.
		if((targetPos.x - leftLower.x) * (targetPos.x - leftLower.x) + (targetPos.y - leftLower.y) * (targetPos.y - leftLower.y) <= targetCollider.radius * targetCollider.radius)
		{
			type = ColliderType.Collided;
			return;
		}
		
		if((targetPos.x - leftUp.x) * (targetPos.x - leftUp.x) + (targetPos.y - leftUp.y) * (targetPos.y - leftUp.y) <= targetCollider.radius * targetCollider.radius)
		{
			type = ColliderType.Collided;
			return;
		}
		
		if((targetPos.x - rightLower.x) * (targetPos.x - rightLower.x) + (targetPos.y - rightLower.y) * (targetPos.y - rightLower.y) <= targetCollider.radius * targetCollider.radius)
		{
			type = ColliderType.Collided;
			return;
		}
		
		if((targetPos.x - rightUp.x) * (targetPos.x - rightUp.x) + (targetPos.y - rightUp.y) * (targetPos.y - rightUp.y) <= targetCollider.radius * targetCollider.radius)
		{
			type = ColliderType.Collided;
			return;
		}
		
		// The rectangle grown by the character radius on every side catches edge overlaps. For a 2
		// by 2 box at the origin and a radius of 0.5, any center strictly between -1.5 and 1.5 on
		// both axes hits.
		if(targetPos.x > leftLower.x - targetCollider.radius && targetPos.x < rightLower.x + targetCollider.radius && targetPos.y > leftLower.y - targetCollider.radius && targetPos.y < leftUp.y + targetCollider.radius)
		{
			type = ColliderType.Collided;
			return;
		}
	}
}
