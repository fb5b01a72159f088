/*
 * Each frame, sets the object's world y to the camera's y times heightMass, leaving x and z
 * unchanged. It fetches target again from GameInfo whenever it is missing.
 */
using UnityEngine;

public class LayerBehaviour : MarsBehaviour
{	
	[HideInInspector]
	public Transform target;
	
	[HideInInspector]
	public Transform myTransform;

	public float MaxHeight;
	
	private float wantedHeight;
	
	private float currentHeight ;	

	public float heightDamping = 2f;

	public float heightOffset = 1.6f;

	public float heightMass = 0.67f;
	
	
	private void OnEnable()
	{
		myTransform = transform;

		target = MarsSingelton<GameInfo>.Instance.GetCameraTransform();
	}
	
	private void Update()
	{
		if(!target)
		{
			target = MarsSingelton<GameInfo>.Instance.GetCameraTransform();
		}
		
		if(target)
		{
			JumpAction();
		}
	}
	
	private void JumpAction()
	{
		wantedHeight = target.position.y;
		
		currentHeight = myTransform.position.y;
		
		// With the default mass of 0.67, a camera at y 3 puts the object at y 2.01.
		currentHeight = wantedHeight * heightMass;	
		
		CTransform.SetY(myTransform,currentHeight);		
	}
}
