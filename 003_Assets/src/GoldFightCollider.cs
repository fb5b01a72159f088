/*
 * Registers this pickup with GameInfo on enable. In FixedUpdate it collects the pickup once the
 * role's character is within 1 unit. Collecting unregisters it, calls the gold or gem handler on
 * the role system with its position and parent, and then despawns it through CTransform.
 */
using UnityEngine;

public class GoldFightCollider : MarsBehaviour 
{
	public enum Type
	{
		GOLD,
		GEM
	}

	public Type myType;

	private Transform myTransform;

	private Transform targetTransform;

	private bool isUsed;

	private void OnEnable()
	{
		if(myTransform == null)
		{
			myTransform = transform;
		}

		if(targetTransform == null)
		{
			// The target is cached across enables and fetched only while it is still null.
			targetTransform = MarsSingelton<GameInfo>.Instance.role.m_Character;
		}

		MarsSingelton<GameInfo>.Instance.AddEnemyGold(myTransform);

		isUsed = false;
	}

	private void FixedUpdate()
	{
		if(isUsed)
		{
			return;
		}

		if(Vector2.Distance(myTransform.position,targetTransform.position) <= 1f)
		{
			DoGet();
		}
	}

	private void DoGet()
	{
		MarsSingelton<GameInfo>.Instance.RemoveEnemyGold(myTransform);

		switch(myType)
		{
		case Type.GOLD:
			MarsSingelton<GameInfo>.Instance.role.m_System.GetOneFightGold(myTransform.position,myTransform.parent);
			break;
		case Type.GEM:
			MarsSingelton<GameInfo>.Instance.role.m_System.GetOneFightGem(myTransform.position,myTransform.parent);
			break;
		default:
			break;
		}

		
		CTransform.Despawn(myTransform);
	}
}
