using UnityEngine;

public class CharacterForwardCollider : MonoBehaviour 
{
	public LayerMask groundMask;
	
	[Tooltip("The 2D")]
	public float castDistance = 5.0f;
	
	public float castOffset;

	public float hitColliderOffset;
	
	public float adjustSpeed = 5;

	public bool applyGround = true;

	// The ray's origin position
	private Vector3 rayOrigin;
	// Just a normalized vector that goes down!
	private Vector3 rayDir = new Vector3(0f, -1f, 0f);
	
	private float hitY;
	private float lastHitY;
	
	// components
	private Transform myTransform;
	
	void Start () {
		myTransform = transform;
	}
	
	public void myFixedUpdate(){
		// The starting point of the ray is in the middle of the box and the direction is down!
		rayOrigin = myTransform.position + new Vector3(castOffset, castDistance, 0);
		hitY = float.MinValue;
		RaycastHit hitInfo;
		bool validHit = false;

		// Perform the raycast [mask out the player]
		validHit = Physics.Raycast(rayOrigin, rayDir, out hitInfo, castDistance + hitColliderOffset, groundMask);

		// Adjust y coordinate
		if(validHit)
		{
			hitY = hitInfo.point.y +hitColliderOffset;
			
			if(!Application.isPlaying)
			{
				hitY = hitInfo.point.y + hitColliderOffset;
			}
			else
			{
				// While playing, the target height is approached at adjustSpeed units per second
				// instead of snapping; for example, at 5 units/s and 0.02 s it moves at most 0.1.
				hitY = Mathf.MoveTowards(lastHitY, hitY, adjustSpeed * Time.deltaTime);
			}
		}
		else {
			// With no hit, the height eases back toward the current y instead of dropping to
			// float.MinValue.
			hitY = Mathf.MoveTowards(lastHitY, myTransform.position.y, adjustSpeed * Time.deltaTime);
		}
		
		Vector3 finalVector = myTransform.position;
		finalVector.y = Mathf.Clamp(finalVector.y, Mathf.Min(lastHitY, hitY), float.MaxValue);
		// This line overwrites the clamp above, so the final y is hitY, which already
		// includes hitColliderOffset.
		finalVector.y = hitY;
		myTransform.position = finalVector;
		lastHitY = hitY;
	}

	void OnDrawGizmos()
	{
		Vector3 p0 = transform.position + new Vector3(castOffset, castDistance, 0);
		Vector3 p1 = transform.position + new Vector3(castOffset, castDistance, 0) + rayDir * (castDistance + hitColliderOffset);
		// Draw the ray source
		Gizmos.DrawIcon(rayOrigin, "Ray Origin", true);
		Gizmos.color = Color.red;
		Gizmos.DrawLine(p0, p1);
	}
}
