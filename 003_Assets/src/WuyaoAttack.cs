using UnityEngine;

/// <summary>
/// Spawns Wuyao's area bullet under the player and lets it play attack A or B; the bullet goes
/// back to the pool when its clip ends.
/// </summary>
public class WuyaoAttack : MarsBehaviour
{
    public Transform tempBullet;

    private Transform curBullet;

    public void DeployBulletA(Vector3 _pos, bool _direction)
    {
        DeployBullet(_pos).PlayAttack(_direction);
    }

    public void DeployBulletB(Vector3 _pos, bool _direction)
    {
        DeployBullet(_pos).PlayAttackB(_direction);
    }

    /// <summary>
    /// Local position of the last bullet in the map layer, where WuyaoSystem places its blasts.
    /// </summary>
    public Vector3 GetCurBulletPos()
    {
        return curBullet.localPosition;
    }

    private WuyaoBullet DeployBullet(Vector3 _pos)
    {
        Transform bullet = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, tempBullet,
                                                  _pos, Quaternion.identity, MarsSingelton<GameInfo>.Instance.GetMapLayerOne());
        curBullet = bullet;

        WuyaoBullet controller = bullet.GetComponent<WuyaoBullet>();
        controller.SetBulletEnd(() => CTransform.Despawn(bullet));
        return controller;
    }
}
