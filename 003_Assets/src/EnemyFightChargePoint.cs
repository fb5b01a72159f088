/*
 * Resumes map management once per enable, and only while the UI boss package flag is off. Three
 * conditions must all hold: the GameInfo enemy and boss lists are both empty, the character's x
 * has reached or passed this point, and the role system reports IsFightGrounded. Before resuming,
 * it calls SetCharacterDir(false) on the role system.
 */
using UnityEngine;

public class EnemyFightChargePoint : MarsBehaviour
{
	public bool isBoss;

	private Transform characterTrans;

	private Transform myTransform;

	private bool isUsed;

	private void OnEnable()
	{
		myTransform = transform;

		if(MarsSingelton<GameInfo>.Instance.role != null)
		{
			characterTrans = MarsSingelton<GameInfo>.Instance.role.m_Character;
		}

		isUsed = false;
	}

	private void Update()
	{
		if(isUsed)
		{
			return;
		}

		if(MarsSingelton<UIManager>.Instance.isBossPackage)
		{
			return;	
		}

		if(MarsSingelton<GameInfo>.Instance.currentEnemys.Count == 0 &&  MarsSingelton<GameInfo>.Instance.currentBosses.Count == 0)
		{
			// The character transform is fetched lazily here, because the role may not have
			// existed when OnEnable ran.
			if(characterTrans == null)
			{
				if(MarsSingelton<GameInfo>.Instance.role != null)
				{
					characterTrans = MarsSingelton<GameInfo>.Instance.role.m_Character;
				}
			}

			if(characterTrans != null && myTransform.position.x <= characterTrans.position.x)
			{
				if(MarsSingelton<GameInfo>.Instance.role != null && MarsSingelton<GameInfo>.Instance.role.m_System.IsFightGrounded)
				{
					if(MarsSingelton<GameInfo>.Instance.role != null)
					{
						MarsSingelton<GameInfo>.Instance.role.m_System.SetCharacterDir(false);
					}

					MarsSingelton<GameManager>.Instance.theMapManager.ResumeManageMap();

					isUsed = true;
				}
			}
		}
	}
}
