/*
 * Drives a thrown projectile that arcs forward, stops on its first hit and then flies back
 * spinning until it drops low enough to be removed. OnEnable resets the per-spawn flags, takes the
 * launch side from the player role's facing and starts the fire animation. When that animation
 * completes, the fly animation loops. Update moves the projectile forward until Hit sets isHited.
 * The hit animation's completion sets isFlyBack, and Update then moves it on the return path.
 * FixedUpdate removes it once it falls below y = 1 on the way back.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections.Generic;

public class BulletQuantou : MarsBehaviour
{
    public int bulletIndex;
    public SkeletonAnimation skeletonAnimation;
    public string animHit;
    public string animBack;
    public string animFire;
    public string animFly;

    public float colliderDistance;

    public float speed;
    public float verticalSpeed;
    public float addSpeed;
    public float backAddSpeed;
    public float maxSpeed;
    public float minSpeed;
    public Transform endPos;
    public float backSpeed;
    public float backVerticalSpeed;

    public float totalDistance;


    private Transform myTransform;

    private bool isHited;
    private bool isDestroy;
    private bool isFlyBack;
    private bool isBack;
    private bool isFired;


    private float currentSpeed;
    private float currentVerticalSpeed;
    private float currentBackSpeed;
    private float currentBackVerticalSpeed;
    private float m_curDir;
    private Vector3 currentDirection;
    private Vector3 startDirection;
    private float currentDistance;
    private Vector3 frameDistance;

    private int groundCount;

    private Transform hitedObj;
    private List<Transform> hitedObjects = new List<Transform>();

    private AudioClip sound_hit;

    /// <summary>
    /// Runs on every enable, so a pooled instance starts each flight with cleared flags, an empty
    /// hit list and the configured speeds.
    /// </summary>
    void OnEnable()
    {
        myTransform = transform;
        isHited = false;
        isDestroy = false;
        isFlyBack = false;
        isFired = false;
        isBack = false;
        // One surface collision is allowed to start Hit; a later one only counts once the
        // projectile is already hit.
        groundCount = 1;
        hitedObjects.Clear();


        currentSpeed = speed;
        currentVerticalSpeed = verticalSpeed;
        currentBackSpeed = backSpeed;
        currentBackVerticalSpeed = backVerticalSpeed;
        // isFlyBack was just cleared, so this returns left or right from the role's facing and
        // never zero here.
        startDirection = GetDirection();
        currentDistance = totalDistance;
        currentSpeed = speed;
        endPos = GameInfo.Instance.role.m_Character;

        myTransform.rotation = Quaternion.identity;


        // skeletonAnimation.state may not exist yet on the first enable; in that case isFired
        // stays false and Update retries.
        Fire();

        // The clip is loaded once per instance and kept across respawns.
        if (sound_hit == null)
        {
            sound_hit = AudioManager.Instance.LoadMusic(MusicPath.SFX_GUN_HITS[bulletIndex]);
        }
        
    }

    void Update()
    {
        if (isDestroy)
        {
            return;
        }

        // Each frame is spent retrying Fire until the Spine state exists, so the projectile does
        // not move before the fire animation starts.
        if (!isFired)
        {
            Fire();
            return;
        }

        // Return leg: the projectile moves opposite to the launch side, spins 720 degrees per
        // second and falls with gravity of 10. Back speed starts at half the forward speed (set in
        // Hit) and decreases by backAddSpeed per second until it is clamped at minSpeed.
        if (isFlyBack)
        {
            currentDirection = -startDirection;
            myTransform.Rotate(0, 0, 720 * Time.deltaTime);
            currentBackVerticalSpeed -= 10 * Time.deltaTime;

            frameDistance = (new Vector3(0, currentBackVerticalSpeed, 0) - startDirection * currentBackSpeed) * Time.deltaTime;

            myTransform.position += frameDistance;
            if (currentBackSpeed > minSpeed)
            {
                currentBackSpeed -= backAddSpeed * Time.deltaTime;
            }
            else
            {
                currentBackSpeed = minSpeed;

            }
            
        }
        else if (!isHited)
        {
            currentDirection = startDirection;

            currentVerticalSpeed -= 10 * Time.deltaTime;


            // Points the sprite along its velocity. For example, rightward speed 5 and vertical
            // speed 5 give atan2(5, 5) = 45 degrees. Facing left, the x term is negative, so the
            // angle lands in the 90 to 270 degree range.
            m_curDir = Mathf.Atan2(currentVerticalSpeed, currentSpeed * currentDirection.x);
            m_curDir = m_curDir / Mathf.PI * 180;


            myTransform.rotation = Quaternion.Euler(0, 0, m_curDir);
            frameDistance = new Vector3(currentSpeed * currentDirection.x, currentVerticalSpeed, 0) * Time.deltaTime;
            if (currentSpeed < maxSpeed)
            {
                currentSpeed += addSpeed * Time.deltaTime;
            }
            else
            {
                currentSpeed = maxSpeed;
            }

            myTransform.position += frameDistance;
        }
    }

    void FixedUpdate()
    {
        ColliderUpdate();
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Only layers 11 and 17 count here. The sound plays on every such contact, even when
        // neither branch acts.
        if (other.gameObject.layer == 11 || other.gameObject.layer == 17)
        {
            if (isHited)
            {
                DestroyBullet();
            }
            else if(groundCount > 0)
            {
                groundCount--;
                Hit();
            }

            AudioManager.Instance.PlayObjSfx(sound_hit);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        hitedObj = other.transform;

        // Damage is dealt only on the outbound leg, and only once per transform per spawn. The hit
        // sound plays on every trigger contact.
        if (!isHited && !isFlyBack)
        {
            if(!hitedObjects.Contains(hitedObj))
            {
                GameCenter.Instance.AttackToEnemy(hitedObj);
                hitedObjects.Add(hitedObj);
                Hit();
            }
        }

        AudioManager.Instance.PlayObjSfx(sound_hit);

    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(this.transform.position, colliderDistance);
    }

    void ColliderUpdate()
    {
        // Runs in FixedUpdate, so the removal check follows the physics step rather than the
        // render frame.
        if (isFlyBack && !isBack)
        {
            if (myTransform.position.y < 1f)
            {
                Back();
            }
        }
    }

    void Back()
    {
        // isBack guards against repeat calls while the object waits to be despawned.
        if (!isBack)
        {
            isBack = true;
            DestroyBullet();
        }
    }

    void Fire()
    {
        if (skeletonAnimation.state != null)
        {
            skeletonAnimation.state.SetAnimation(0, animFire, false);

            // Completion of the one-shot fire track switches the projectile to the looping fly
            // animation.
            skeletonAnimation.state.GetCurrent(0).Complete += FlyAnim;

            isFired = true;
        }

    }

    void FlyAnim(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Fly();
    }

    void Fly()
    {
        skeletonAnimation.state.SetAnimation(0, animFly, true);
    }

    void Hit()
    {
        if(!isHited)
        {
            isHited = true;
            skeletonAnimation.state.SetAnimation(0, animHit, false);
            // The return speed is derived from the forward speed at the moment of impact; a faster
            // hit produces a faster return.
            currentBackSpeed = currentSpeed * 0.5f;
            // The fly-back leg begins only after the hit animation completes.
            skeletonAnimation.state.GetCurrent(0).Complete += BackAnim;
        }
    }

    void DestroyBullet(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        DestroyBullet();
    }

    void BackAnim(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        FlyBack();
    }

    void FlyBack()
    {
        isFlyBack = true;
        Fly();
    }

    void DestroyBullet()
    {
        if (!isDestroy)
        {
            // Despawn is tried first; if it returns false, the object is destroyed instead.
            // isDestroy then makes Update and later calls do nothing.
            if(!CTransform.Despawn(myTransform))
            {
                Destroy(gameObject);
            }
            isDestroy = true;
        }

        
    }

    Vector3 GetDirection()
    {
        if (isFlyBack)
        {
            return Vector3.zero;
        }

        if (GameInfo.Instance.role.m_System.GetDirection())
        {
            return Vector3.left;
        }
        else
        {
            return Vector3.right;
        }
    }

}
