/*
 * Applies a boss's melee damage to the player character behind a one-shot flag. StartDemage arms
 * the flag, and the next DoDemage or DoDemageOnGround call consumes it whether or not a hit lands.
 * DoDemage needs the player on the side the boss faces (BossSystem.direction) and within
 * attackDistance. DoDemageOnGround needs only that the player is grounded. Target and character
 * references are cached from GameInfo on enable.
 */
using UnityEngine;

/// <summary>
/// Bosses attack.
/// </summary>
public class BossAttack : MarsBehaviour
{
    public float attackDistance;

    public int power;

    public Transform bullet;

    public Transform attackPoint;

    public BossSystem bossSystem;

    private Transform m_target;

    private Transform myTransform;

    private Transform deployedBullet;

    private Vector3 direction;

    private Vector3 targetToMy;

    private CharacterSystem character;

    private bool isStart;

    public void OnEnable()
    {
        myTransform = transform;

        bossSystem = this.GetInterfaceComponent<BossSystem>();

        m_target = MarsSingelton<GameInfo>.Instance.role.m_Character;

        character = MarsSingelton<GameInfo>.Instance.role.m_System;
    }

    /// <summary>
    /// 设置攻击可执行.
    /// </summary>
    public void StartDemage()
    {
        isStart = true;
    }

    /// <summary>
    /// 伤人方法
    /// </summary>
    public void DoDemage()
    {
        if (isStart == true)
        {
            direction = bossSystem.direction ? Vector3.right : Vector3.left;

            targetToMy = m_target.position - myTransform.position;

            // A positive dot product means the player is on the facing side; e.g. facing right
            // with the player at a smaller x gives a negative value and no damage.
            if (Vector3.Dot(direction, targetToMy) > 0)
            {
                if (Vector3.Distance(m_target.position, myTransform.position) < attackDistance)
                {
                    character.status.ApplyDemage(power, 0);
                }
            }
            
            // Cleared even on a miss, so each arming allows at most one hit.
            isStart = false;
        }
    }

    //包括loongActionA在内的，所有需要判断玩家是否在地上的特殊攻击都用这个
    public void DoDemageOnGround()
    {
        if (isStart == true)
        {
            if(character.motor.GetIsGrounded())
                character.status.ApplyDemage(power, 0);
            isStart = false;
        }
    }


    public void DepolerBullet(Transform _target)
    {
        deployedBullet = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, bullet, attackPoint.position, Quaternion.identity, MarsSingelton<GameInfo>.Instance.GetMapLayerOne());
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, attackDistance);
    }
}
