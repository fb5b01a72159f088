/*
 * Applies an enemy's melee hit to the player's character. StartDemage arms a single strike and the
 * next DoDemage consumes it. The strike lands only when the player is on the side the enemy faces
 * and within m_attackDistance. The target transform and CharacterSystem come from GameInfo's role:
 * they are read on enable and read again on each Update until the role exists. DepolerBullet
 * spawns m_bullet at m_AttackPoint under the map's first layer.
 */
using UnityEngine;

public class EnemyAttack : MarsBehaviour {
    private EnemySystem m_enemy;
    private Transform m_target;
    private Transform myTransform;
    private Transform m_deployedBullet;
    private Vector3 m_direction;
    private Vector3 m_targetToMy;

    public float m_attackDistance;
    public int m_power;
    public Transform m_bullet;
    public Transform m_AttackPoint;
    public int m_animType;

    private CharacterSystem character;
    private bool isStart = false;
    private bool isInit = false;

	public void OnEnable ()
	{
	    myTransform = transform;
	    m_enemy = this.GetInterfaceComponent<EnemySystem>();
	    isInit = false;
	    if (MarsSingelton<GameInfo>.Instance.role != null)
	    {
	        m_target = MarsSingelton<GameInfo>.Instance.role.m_Character;
	        character = MarsSingelton<GameInfo>.Instance.role.m_System;
	    }
	}

    void Update()
    {
        if (!isInit)
        {
            if (MarsSingelton<GameInfo>.Instance.role != null)
            {
                m_target = MarsSingelton<GameInfo>.Instance.role.m_Character;
                character = MarsSingelton<GameInfo>.Instance.role.m_System;
                isInit = true;
            }
        }
    }
    public void StartDemage()
    {
        isStart = true;
    }

    public void DoDemage()
    {
        if (isStart)
        {
            //do demage
            if (m_enemy.m_direction)
            {
                m_direction = Vector3.right;
            }
            else
            {
                m_direction = Vector3.left;
            }
            m_targetToMy = m_target.position - myTransform.position;

            // The dot product of the facing vector and the offset to the player is positive only
            // when the player is ahead. For example, facing right with the player 2 units to the
            // left gives -2, so no damage.
            if (Vector3.Dot(m_direction, m_targetToMy) > 0)
            {
                if (Vector3.Distance(m_target.position, myTransform.position) < m_attackDistance)
                {
                    character.status.ApplyDemage(m_power, m_animType);
                }
            }


            // Disarms even on a miss, so each StartDemage allows at most one hit.
            isStart = false;
        }
    }

    public void DepolerBullet(Transform _target)
    {
        m_deployedBullet = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, m_bullet,
            m_AttackPoint.position, Quaternion.identity, MarsSingelton<GameInfo>.Instance.GetMapLayerOne());
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, m_attackDistance);
    }
}
