/*
 * The first frame after each enable that its world x is at or below 11.36, it calls the map
 * manager's ChargeReadyToFight once.
 */
using UnityEngine;

public class ChargeReadyToFightInTrans : MonoBehaviour 
{
	private Transform myTransform;

	private bool isUsed;

	private void OnEnable()
	{
		isUsed = false;

		myTransform = transform;
	}

	private void Update()
	{
		if(myTransform.position.x <= 11.36f)
		{
			if(!isUsed)
			{
				MarsSingelton<GameManager>.Instance.theMapManager.ChargeReadyToFight();

				isUsed = true;
			}
		}
	}
}
