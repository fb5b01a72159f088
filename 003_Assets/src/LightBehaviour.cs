/*
 * Swings the object about the z axis through Center like a pendulum, once BeginLanding has been
 * called and its world x is 12 or less. Each frame it rotates by speed times deltaTime in degrees
 * and adds that to the total angle. It then lowers the speed by G times the tangent of the total
 * angle, divided by M, so the swing slows and reverses.
 */
using UnityEngine;

public class LightBehaviour : MarsBehaviour 
{
	
	public Transform Center;

	private float addSpeed;
	private float currentAngle;
	private float currentSpeed;
	private float angle;

	private Transform myTransform;
	
	private bool isLanding;
	
	private float speed = 15;
	
	//速度
	
	private float M = 0.2f;
	
	//质量
	
	private float G = 100;
	
	//重力因素
	
	private bool isBegin;

	private Vector3 oripos;


	private void OnEnable()
	{
		myTransform = transform;

		myTransform.rotation = Quaternion.identity;

		oripos = myTransform.localPosition;

		isLanding = false;
		isBegin = false;
		currentAngle = 0f;
		
		currentSpeed = speed;
		
		angle = 0;
	}

	private void OnDisable()
	{
		myTransform.rotation = Quaternion.identity;

		myTransform.localPosition = oripos;

		isLanding = false;
		isBegin = false;
	}
	
	private void Update()
	{
		if(myTransform.position.x > 12f)
		{
			// Moving past x 12 stops the swing for the rest of this enable, since isBegin stays
			// set and BeginLanding will not restart it.
			isLanding = false;
		}
		else
		{
			Landing();
		}
	}


	private void Landing()
	{
		if(isLanding)
		{
			currentAngle = currentSpeed * Time.deltaTime;
			
			
			
			myTransform.RotateAround(Center.position,-Vector3.back,currentAngle);
			
			
			
			angle += currentAngle;
			
			addSpeed = G * Mathf.Tan(angle * 0.017453292f) / M;
			
			currentSpeed -= addSpeed * Time.deltaTime;
		}
	}

	public void BeginLanding()
	{
		if(!isBegin)
		{
			isBegin = true;

			isLanding = true;
		}
	}
}
