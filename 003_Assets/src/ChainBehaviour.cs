/*
 * Once the object's world x falls within 0 to 11.36, it is shifted along local x every frame in
 * proportion to how far it sits left of 11.36. The range is checked only every fifth frame.
 * Disabling clears the active flag and restores the local position saved on enable.
 */
using UnityEngine;

public class ChainBehaviour : MarsBehaviour 
{
	public bool isBack;

	private bool isActive;

	private Transform myTransform;
	
	private float xValue;

	private Vector3 OriLocalPosition = Vector3.zero;
	
	private float chainMove = 0.02f;
	
	private void OnEnable()
	{
		myTransform = transform;

		OriLocalPosition = myTransform.localPosition;
	}

	private void Update()
	{
		if(Time.frameCount % 5 == 0)
		{
			if(myTransform.position.x <= 11.36f)
			{
				if(myTransform.position.x >= 0f)
				{
					if(!isActive)
					{
						isActive = true;
					}
				}
			}
		}

		if(isActive)
		{

			if(isBack)
			{
				BackAction();
			}
			else
			{
				FrontAction();
			}

		}
	}
	

	
	private void FrontAction()
	{
		// At world x 6.36, xValue is 5, which gives a local shift of -0.1 here or +0.1 in
		// BackAction.
		xValue = 11.36f - myTransform.position.x;
		
		myTransform.localPosition = OriLocalPosition + new Vector3(-xValue * chainMove, 0f, 0f);
	}
	
	private void BackAction()
	{
		xValue = 11.36f - myTransform.position.x;
		
		myTransform.localPosition = OriLocalPosition + new Vector3(xValue * chainMove, 0f, 0f);
	}

	private void OnDisable()
	{
		isActive = false;

		myTransform.localPosition = OriLocalPosition;
	}
}
