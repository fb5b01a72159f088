/*
 * Spawns Degula's projectiles from the game spawn pool and applies its drop-attack damage. The
 * three small variants appear at bulletPoint_A under map layer one. DeployBulletB spawns a
 * tracking bullet and, after duration_b seconds, fires the registered end callback and tells that
 * bullet to move away. DoDemageDropAttack hits the player through GameCenter when their horizontal
 * gap is within distance_Drop.
 */
using UnityEngine;
using System.Collections;

public class DegulaAttack : MarsBehaviour
{
    public delegate void AttackBEndDelegate();

    public Transform bulletPoint_A;

    public Transform tempBulletSmallA;

    public Transform tempBulletSmallB;

    public Transform tempBulletSmallC;

    public Transform tempBulletB;

    public float duration_b;

    public float distance_Drop;

    public AttackBEndDelegate OnAttackBEnd;
    
    private Transform curBulletSmallA;

    private Transform curBulletSmallB;

    private Transform curBulletSmallC;

    private Transform curBulletB;

    private DegulaBullet curBulletController;

    public void DeployBulletSmallA()
    {
        //实例化小船竖向坠下

        curBulletSmallA = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, tempBulletSmallA,
                                               bulletPoint_A.position, Quaternion.identity);

        curBulletSmallA.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
    }

    public void DeployBulletSmallB()
    {
        //实例化小船竖向坠下

        curBulletSmallB = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, tempBulletSmallB,
                                               bulletPoint_A.position, Quaternion.identity);

        curBulletSmallB.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
    }


    public void DeployBulletSmallC()
    {
        //实例化小船竖向坠下

        curBulletSmallC = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, tempBulletSmallC,
                                               bulletPoint_A.position, Quaternion.identity);

        curBulletSmallC.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
    }

    public void DeployBulletB()
    {
        // The bullet starts at a fixed y of 10 with the boss's x and z, and it is reparented only
        // after it is spawned.
        Vector3 src = new Vector3(transform.position.x, 10, transform.position.z);       //实例化的子弹b它的父节点是这个，所以取这个的静态值

        curBulletB = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, tempBulletB,
                                               src, Quaternion.identity);
        curBulletB.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
        curBulletController = curBulletB.GetComponent<DegulaBullet>();

        // The end callback fires before MoveAway, so listeners run while the bullet is still
        // homing.
        StartCoroutine(DestroyBulletB());
    }

    private IEnumerator DestroyBulletB()
    {
        yield return new WaitForSeconds(duration_b);

        if (OnAttackBEnd != null)
        {
            OnAttackBEnd();
        }

        curBulletController.MoveAway();
    }

    /// <summary>
    /// 外界传入此攻击结束后要执行的事件
    /// </summary>
    /// <param name="_event">Event.</param>
    public void SetAttackBEnd(AttackBEndDelegate _event)
    {
        // Clearing first makes this a replace rather than an add, so only the latest event runs
        // when attack B ends.
        OnAttackBEnd = null;

        OnAttackBEnd += _event;
    }

    public void DoDemageDropAttack()
    {
        // Only the x gap counts; e.g. boss at x 3 and player at x 5 with distance_Drop 2 is a hit,
        // because the gap of 2 is not above the limit.
        if (MarsSingelton<GameInfo>.Instance.role != null)
            if (Mathf.Abs(transform.position.x - MarsSingelton<GameInfo>.Instance.role.m_Character.position.x) <= distance_Drop)
            {
                MarsSingelton<GameCenter>.Instance.AttackToCharacter(1, 0);
            }
    }
}
