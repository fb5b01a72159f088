/*
 * Controls Degula's projectiles in two modes chosen by bulletType. Bullet A flies straight left or
 * right toward the player's side at moveSpeed and is removed after travelling 12 units. Bullet B
 * keeps turning toward the player and turns upward after a hit. Once MoveAway is called or the
 * fight ends, it climbs and is removed above y 9.6. Update moves the bullet, FixedUpdate checks a
 * distance-based hit against the player's adjusted collider point, and each hit calls
 * GameCenter.AttackToCharacter. Init reruns on every enable, so pooled bullets reset their flags
 * and get a new effect.
 */
using UnityEngine;
using System.Collections;

public class DegulaBullet : MonoBehaviour
{
    public enum BulletType
    {
        bulletA,
        bulletB,
    }

    [Tooltip("子弹初始水平飞行速度")]
    public float moveSpeed;

    [Tooltip("子弹向上的加速度")]
    public float yAddSpeed;

    [Tooltip("子弹运行几秒后开始向上加速")]
    public float time2AddYSpeed;

    [Tooltip("子弹碰撞范围")]
    public float collideDistance;

    public float bulletBIdleTime;

    [Tooltip("子弹类型")]
    public BulletType bulletType;

    public Transform tempBulletEffect;

    public Transform effectPoint;

    private float curDistance;

    private Transform myTransform;

    private Transform myEffect;

    private Vector3 curDir;

    private Quaternion curRot = new Quaternion() ;

    private bool isInit;
    
    private bool isHit;

    private bool isDestroy;

    private bool isAddYSpeed;

    private bool isMoveAwayB;

    // Use this for initialization
    void OnEnable()
    {
        // Update and FixedUpdate do nothing until Init has finished.
        isInit = false;

        Init();
    }

    private void Init()
    {
        myTransform = transform;

        isHit = false;

        isDestroy = false;

        isAddYSpeed = false;

        isMoveAwayB = false;

        switch (bulletType)
        {
            case BulletType.bulletA:

                curDir = GetStrightDir();

            break;

            case BulletType.bulletB:
                curDir = GetForceDir();
            break;
        }

        StartCoroutine(StartAddYSpeed());

        // The effect is created on each enable under effectPoint, and DestroyBullet destroys it
        // before the bullet itself goes away.
        myEffect = Instantiate(tempBulletEffect) as Transform;
        myEffect.parent = effectPoint;
        myEffect.localPosition = Vector3.zero;

        curDistance = 0;

        isInit = true;
    }

    private IEnumerator StartAddYSpeed()
    {
        yield return new WaitForSeconds(time2AddYSpeed);

        isAddYSpeed = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isInit)
            return;

        switch (bulletType)
        {
            case BulletType.bulletA:
                MoveUpdateA();
                break;

            case BulletType.bulletB:
                MoveUpdateB();
                break;
        }
    }

    void FixedUpdate()
    {
        if (!isInit)
            return;
        
        switch (bulletType)
        {
            case BulletType.bulletA:
                CollideUpdate();
                break;

            case BulletType.bulletB:
                CollideUpdateB();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// A子弹飞行.
    /// </summary>
    private void MoveUpdateA()
    {
        myTransform.position += curDir * moveSpeed * Time.deltaTime;

        curDistance += moveSpeed * Time.deltaTime;

        // Distance is summed from speed, not measured; e.g. moveSpeed 6 reaches 12 after two
        // seconds.
        if (curDistance >= 12f)
        {
            DestroyBullet();
        }
    }

    /// <summary>
    /// B子弹飞行.
    /// </summary>
    private void MoveUpdateB()
    {
        // With no bosses left or the player dead, B switches to moving away.
        if (MarsSingelton<GameInfo>.Instance.currentBosses.Count <= 0 || IsCharacterDead())
        {
            MoveAway();
        }

        // B always moves along its own forward axis, and the rotation below is the only steering.
        myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;

        // Cancels local z so the bullet stays on the map's 2D plane.
        myTransform.localPosition += new Vector3(0,0, -myTransform.localPosition.z);

        if (isMoveAwayB)
        {
            curRot.SetLookRotation(new Vector3(0,1,0));

            // Removal happens only while moving away, once y passes 9.6.
            if (myTransform.position.y > 9.6f)
            {
                DestroyBullet();
            }
        }
        else if (isHit)
        {
            // After a hit, B turns upward until StartBulletIdle clears isHit, and then it resumes
            // homing.
            curRot.SetLookRotation(new Vector3(0, 1, 0));
        }
        else
        {
            curRot.SetLookRotation(GetForceDir());
        }

        // A Lerp factor of deltaTime × 5 eases toward the target rotation instead of snapping.
        myTransform.rotation = Quaternion.Lerp(myTransform.rotation, curRot, Time.deltaTime * 5);
    }

    private bool IsCharacterDead()
    {
        if (MarsSingelton<GameInfo>.Instance.role.m_System.ctrlCharacterState == ControlCharacterState.Fight_Dead)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获得追踪主角的方向
    /// </summary>
    private Vector3 GetForceDir()
    {
        Vector3 dir = MarsSingelton<GameInfo>.Instance.role.m_Character.position - myTransform.position + MarsSingelton<GameInfo>.Instance.role.m_System.characterCollider.adjust;
        // z is dropped before normalising, so homing stays in the x–y plane.
        dir.z = 0;
		return dir.normalized;
    }

    /// <summary>
    /// 获得单纯x方向直射主角的方向 对于bullet A 。
    /// </summary>
    private Vector3 GetStrightDir()
    {
        Vector3 dir = Vector3.zero;
        // Ties go right: an equal x gives +1.
        if (MarsSingelton<GameInfo>.Instance.role.m_Character.position.x >= myTransform.position.x)
            dir.x = 1;
        else
            dir.x = -1;
        return dir;
    }

    /// <summary>
    /// A 子弹检测碰撞.
    /// </summary>
    private void CollideUpdate()
    {
        // Bullet A hits at most once per enable, because only Init resets isHit for it.
        if (isHit) { return; }
        if(IsCharacterDead())
        {
            return;
        }
        if (Vector3.Distance(effectPoint.position, MarsSingelton<GameInfo>.Instance.role.m_Character.position 
                             + MarsSingelton<GameInfo>.Instance.role.m_System.characterCollider.adjust) < collideDistance)
        {
            isHit = true;

            MarsSingelton<GameCenter>.Instance.AttackToCharacter(1, 5);
        }
    }

    /// <summary>
    /// B 子弹检测碰撞.
    /// </summary>
    private void CollideUpdateB()
    {
        if (isHit) { return; }
        if(IsCharacterDead())
        {
            return;
        }
        if (Vector3.Distance(effectPoint.position, MarsSingelton<GameInfo>.Instance.role.m_Character.position 
                             + MarsSingelton<GameInfo>.Instance.role.m_System.characterCollider.adjust) < collideDistance)
        {
            // B can hit again after bulletBIdleTime seconds, when the idle coroutine resets isHit.
            isHit = true;
            StartCoroutine(StartBulletIdle());

            MarsSingelton<GameCenter>.Instance.AttackToCharacter(1, 5);
        }
    }

    private IEnumerator StartBulletIdle()
    {
        yield return new WaitForSeconds(bulletBIdleTime);

        isHit = false;
    }

    /// <summary>
    /// 销毁子弹.
    /// </summary>
    private void DestroyBullet()
    {       
        // The guard makes the effect destroy and the despawn run once, even if several paths reach
        // here.
        if (!isDestroy)
        {
            Destroy(myEffect.gameObject);

            // Falls back to Destroy when the spawn pool does not take the bullet back.
            if (!CTransform.Despawn(myTransform))
            {
                Destroy(gameObject);
            }

            isDestroy = true;
        }
    }

    internal void MoveAway()
    {
        isMoveAwayB = true;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        

        Gizmos.DrawWireSphere(transform.position, collideDistance);
    }

}
