/*
 * Configurable projectile whose movement, animation chain and damage rules are chosen through
 * inspector flags and per-trajectory settings. On enable, Init resets state and, for
 * character-owned bullets, copies the selected trajectory settings into a fresh Movement and aims
 * along the role's facing. It then plays the fire animation, which chains into the fly animation.
 * Update advances the chosen trajectory until isHited is set. Stopping follows the chain stop,
 * idle, Hit, and the completion of the hit animation leads to DestroyBullet. Triggers deal damage
 * at most once per transform. When isDoDemageAfterHit is set, damage is instead dealt as an area
 * check just before removal.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Collections.Generic;

public class BulletRedBall : MarsBehaviour
{
    public enum BulletParent
    {
        Character,
        Enemy
    }

    public enum MoveType
    {
        TrajectoryStraight,
        TrajectoryParabola,
        TrajectoryParabolaRotate,
        TrjectoryHorizontal
    }

    public delegate void AttackDelegate(Transform targetTrans);

    [System.Serializable]
    public class StrightMovement
    {
        public float speed;
        public float distance;
    }

    [System.Serializable]
    public class ParabolaMovement
    {
        public float xSpeed;
        public float ySpeed;
    }

    [System.Serializable]
    public class HorizontalMovemet
    {
        public float speed;
        public float distance;
        public float idleTime;
    }

    [System.Serializable]
    public class ParabolaRotateMovement
    {
        public float xSpeed;
        public float ySpeed;
        public float rotateSpeed;
    }

    [System.Serializable]
    public class BulletAnimation
    {
        public bool hasAnim;
        public string animName;
        public float animSpeed;
    }

    /// <summary>
    /// Runtime copy of the trajectory values for one flight. ySpeed and distance are consumed as
    /// the bullet moves, so the inspector settings stay unchanged between spawns.
    /// </summary>
    [System.Serializable]
    public class Movement
    {
        /// <summary>
        /// Set to Vector3.left or Vector3.right in Init for character bullets.
        /// </summary>
        public Vector3 direction;
        public Vector3 frameMove;
        public float currentDirection;
        public float xSpeed;
        public float ySpeed;
        public float distance;
        public float idleTime;
        public float selfRotateSpeed;
    }

    public int bulletIndex;
    public BulletParent parent;
    public MoveType moveType;

    public bool isDestroyWhenHit;
    public bool isStopWhenCollide;
    public bool isAttackWhtenHit;
    public bool isHitWhenCollide;
    public bool isDontDestroy;
    public bool isMoveOnGround;
    public bool isDoDemageAfterHit;
    public bool isPlayFXAfterHit;  
    public bool isStopWhenCollideWall;
    [Tooltip("每次集中怪都会播放音效")]
    public bool isPlayFXEveryHit;
    [Tooltip("当撞击到墙壁时 直接销毁")]
    public bool isDestroyWhenHitWall;

    public float selfRotateSpeed;
    public Transform groundedCheckPoint;
    public GameObject fxHit;
    public LayerMask groundLayer;

    public SkeletonAnimation myAnim;
    public BulletAnimation animFire;
    public BulletAnimation animFly;
    public BulletAnimation animIdle;
    public BulletAnimation animStop;
    public BulletAnimation animHit;
    public BulletAnimation animHitExtra;
    public BulletAnimation animBack;

    public StrightMovement strightMovement;
    public ParabolaMovement parabolaMovemet;
    public HorizontalMovemet horizontaltMovemet;
    public ParabolaRotateMovement parabolaRotateMovemet;
    public float colliderDistance;
    /// <summary>
    /// If set, this callback replaces GameCenter.AttackToEnemy for trigger damage.
    /// </summary>
    public AttackDelegate OnAttack;

    public Movement movement;
    private Vector3 direction;
    private bool isInit;

    public float Grivaty = 9.8f;
    private int power;

    private bool isHited;
    private bool isDestroy;
    private bool isStop;
    private bool isGrounded;
    private bool isPlaySfx;
    private bool isPlayFx;

    private Transform myTransform;
    private List<Transform> hitedObjects = new List<Transform>();
    private AudioClip sound_hit;
    private Collider2D groundCollider;
    private Transform hitObj;
    private Collider2D[] collidedObjs;

    void OnEnable()
    {
        isInit = false;
        Init();

    }

    void Update()
    {

        // isInit blocks movement until Init has filled in the Movement. isHited freezes the bullet
        // for the hit animation. TrajectoryStraight has no per-frame movement here.
        if (!isHited && isInit)
        {
            switch (moveType)
            {
                case MoveType.TrajectoryParabola:
                    ParabolaMove();
                    break;
                case MoveType.TrajectoryParabolaRotate:
                    ParabolaRotateMove();
                    break;
                case MoveType.TrajectoryStraight:
                    break;
                case MoveType.TrjectoryHorizontal:
                    HorizontalMove();
                    break;
            }
        }


    }

    /// <summary>
    /// Same arc as ParabolaMove, but the sprite spins at a fixed rate instead of facing along its
    /// velocity.
    /// </summary>
    void ParabolaRotateMove()
    {
        myTransform.localPosition += movement.direction * movement.xSpeed * Time.deltaTime;
        myTransform.localPosition += Vector3.up * movement.ySpeed * Time.deltaTime;

        myTransform.Rotate(0, 0, movement.selfRotateSpeed * Time.deltaTime);

        movement.ySpeed -= Grivaty * Time.deltaTime;
    }
    /// <summary>
    /// distance is a budget of horizontal travel, reduced by the x movement of each frame. For
    /// example, with xSpeed 10, a 0.02 s frame and distance 1, the bullet moves 0.2 per frame and
    /// uses up the budget in 5 frames. While airborne, a ground-moving bullet goes at 80 percent
    /// speed, so the same frame moves 0.16.
    /// </summary>
    void HorizontalMove()
    {
        if (movement.distance > 0)
        {
            if (isMoveOnGround)
            {
                if (isGrounded)
                {
                    movement.frameMove = movement.direction * movement.xSpeed * Time.deltaTime;
                }
                else
                {
                    movement.frameMove = 0.8f * movement.direction * movement.xSpeed * Time.deltaTime;
                }
                myTransform.localPosition += movement.frameMove;
                movement.distance -= Mathf.Abs(movement.frameMove.x);
            }
            else
            {
                movement.frameMove = movement.direction * movement.xSpeed * Time.deltaTime;
                myTransform.localPosition += movement.frameMove;
                movement.distance -= Mathf.Abs(movement.frameMove.x);
                myTransform.Rotate(0, 0, movement.selfRotateSpeed * Time.deltaTime);
            }

        }
        else
        {
            // A ground-moving bullet that runs out of distance in the air keeps waiting until
            // FixedUpdate reports ground before it stops.
            if (isMoveOnGround)
            {
                if (isGrounded)
                {
                    Stop();
                }
            }
            else
            {
                Stop();
            }
        }
    }
    void ParabolaMove()
    {
        myTransform.localPosition += movement.direction * movement.xSpeed * Time.deltaTime;

        myTransform.localPosition += Vector3.up * movement.ySpeed * Time.deltaTime;

        // Faces the sprite along the current velocity. Because gravity lowers ySpeed each frame,
        // the angle tilts downward over the flight.
        movement.currentDirection = Mathf.Atan2(movement.ySpeed, movement.xSpeed * movement.direction.x);
        movement.currentDirection = movement.currentDirection / Mathf.PI * 180;
        myTransform.rotation = Quaternion.Euler(0, 0, movement.currentDirection);

        movement.ySpeed -= Grivaty * Time.deltaTime;
    }
    void FixedUpdate()
    {
        if (isMoveOnGround)
        {
            // Grounding latches: after the first overlap with groundLayer, isGrounded stays true
            // and the check is skipped until Init clears it.
            if (groundedCheckPoint != null && !isGrounded)
            {
                groundCollider = null;
                groundCollider = Physics2D.OverlapCircle(groundedCheckPoint.position, 0.2f, groundLayer);
                if (groundCollider)
                {
                    isGrounded = true;
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // The wall checks run before the general collision rules, so a wall contact can both
        // destroy and stop the bullet.
        if(isDestroyWhenHitWall)
        {
            if(other.gameObject.layer.Equals(17))
            {
                DestroyBullet();
            }
        }
        if(isStopWhenCollideWall)
        {
            if(other.gameObject.layer.Equals(17))
            {
                Stop();
            }
        }
        if (isStopWhenCollide)
        {
            if (other.gameObject.layer.Equals(11) || other.gameObject.layer.Equals(17))
            {
                if (movement.distance > 0)
                {
                    // Zeroing the remaining distance keeps HorizontalMove from moving the bullet
                    // after this stop.
                    movement.distance = 0;
                }
                Stop();
            }
        }
        else if (isHitWhenCollide)
        {
            if (other.gameObject.layer.Equals(11) || other.gameObject.layer.Equals(17))
            {
                Hit();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        hitObj = other.transform;

        if (isPlayFXEveryHit)
        {
            PlaySigleFX();
        }


        // Destroy-on-hit takes priority over attack-on-hit. Setting isHited afterwards also stops
        // Update and blocks later trigger handling of this kind.
        if (isDestroyWhenHit && !isHited)
        {
            DestroyBullet();
            isHited = true;

        }
        else if (isAttackWhtenHit && !isHited)
        {
            Hit();
        }


        // Damage bookkeeping runs even after isHited is set. Deferred-damage bullets skip it and
        // never record targets here.
        if (!hitedObjects.Contains(hitObj))
        {
            if (!isDoDemageAfterHit)
            {
                if (OnAttack != null)
                {
                    OnAttack(other.transform);
                }
                else
                {
                    GameCenter.Instance.AttackToEnemy(other.transform);
                }

                hitedObjects.Add(hitObj);
            }
        }

    }
    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(this.transform.position, colliderDistance);
        if (groundedCheckPoint != null && isMoveOnGround)
        {
            Gizmos.DrawWireSphere(groundedCheckPoint.position, 0.2f);
        }
    }

    void Init()
    {
        myTransform = transform;
        movement = new Movement();
        // Forces the object onto layer 14 on every enable.
        gameObject.layer = 14;
        isHited = false;
        isDestroy = false;
        isStop = false;
        isGrounded = false;
        isPlayFx = false;
        isPlaySfx = false;

        hitedObjects.Clear();

        power = GetPower();
        // Enemy bullets get no settings copied here. Their movement keeps the zeroed values of the
        // new Movement.
        switch (parent)
        {
            case BulletParent.Character:
                {
                    InitCharacterMovement(movement);

                    if (GameInfo.Instance.role != null)
                    {
                        movement.direction = GameInfo.Instance.role.m_System.GetDirection() ? Vector3.left : Vector3.right;
                        if (myAnim != null)
                        {
                            // Toggling the component off and on is used to get a skeleton built
                            // before FlipX is set.
                            if (myAnim.skeleton == null)
                            {
                                myAnim.enabled = false;
                                myAnim.enabled = true;
                                myAnim.skeleton.FlipX = GameInfo.Instance.role.m_System.GetDirection();
                            }
                            else
                            {
                                myAnim.skeleton.FlipX = GameInfo.Instance.role.m_System.GetDirection();
                            }
                        }
                        else
                        {
                            // A bullet without an animation points left by turning 180 degrees
                            // instead of flipping.
                            if (GameInfo.Instance.role.m_System.GetDirection())
                            {
                                myTransform.rotation = Quaternion.Euler(0, 0, 180);
                            }
                        }

                        // The hit sound is loaded only for character bullets while the role
                        // exists, so PlayHitSfx does nothing for the others.
                        if (sound_hit == null)
                        {
                            sound_hit = AudioManager.Instance.LoadMusic(MusicPath.SFX_GUN_HITS[bulletIndex]);
                        }
                    }
                    else
                    {
                        movement.direction = Vector3.right;
                    }
                    break;
                }

            case BulletParent.Enemy:
                {
                    break;
                }
        }

        Fire();
        isInit = true;
    }

    void DestroyBullet()
    {
        if (!isDestroy)
        {
            // The hit FX and sound are triggered before removal. Their own flags keep them from
            // repeating if they already played in Hit.
            PlayHitFX();
            if (!CTransform.Despawn(myTransform))
            {
                Destroy(gameObject);
            }
            isDestroy = true;
        }
    }

    void InitCharacterMovement(Movement theMovement)
    {
        theMovement.selfRotateSpeed = selfRotateSpeed;
        // TrajectoryStraight copies nothing, so its speeds, distance and idleTime stay at zero.
        switch (moveType)
        {
            case MoveType.TrajectoryParabola:
                theMovement.xSpeed = parabolaMovemet.xSpeed;
                theMovement.ySpeed = parabolaMovemet.ySpeed;
                break;

            case MoveType.TrajectoryParabolaRotate:
                theMovement.xSpeed = parabolaRotateMovemet.xSpeed;
                theMovement.ySpeed = parabolaRotateMovemet.ySpeed;
                theMovement.selfRotateSpeed = parabolaRotateMovemet.rotateSpeed;
                break;

            case MoveType.TrjectoryHorizontal:
                theMovement.xSpeed = horizontaltMovemet.speed;
                theMovement.ySpeed = 0;
                theMovement.distance = horizontaltMovemet.distance;
                theMovement.idleTime = horizontaltMovemet.idleTime;
                break;
        }
    }

    void Fire()
    {
        // PlayAnim returns false when the fire animation is turned off. In that case the bullet
        // goes straight to flying instead of waiting for a completion event.
        if (PlayAnim(animFire, false))
        {
            myAnim.state.GetCurrent(0).Complete += FlyAnim;
        }
        else
        {
            Fly();
        }
    }

    void FlyAnim(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Fly();
    }

    void Fly()
    {
        PlayAnim(animFly, true);
    }

    void Stop()
    {
        // isStop makes repeated wall or ground contacts start the stop chain only once.
        if(!isStop)
        {
            if (PlayAnim(animStop, false))
            {
                myAnim.state.GetCurrent(0).Complete += IdleAnim;
            }
            else
            {
                Idle();
            }

            isStop = true;
        }


    }

    void IdleAnim(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Idle();
    }

    void Idle()
    {
        PlayAnim(animIdle, true);
        // idleTime is nonzero only when it was copied for the horizontal trajectory.
        C_Invoke(Hit, movement.idleTime);
    }

    void Hit()
    {

        isHited = true;
        // With a hit animation, removal waits for that animation to complete. Without one, the
        // bullet is removed at once, and the deferred area damage is skipped.
        if (PlayAnim(animHit, false))
        {
            if (!isPlayFXAfterHit)
            {
                PlayHitFX();
            }
            myAnim.state.GetCurrent(0).Complete += DestroyBullet;
        }
        else
        {
            DestroyBullet();
        }

    }

    void DestroyBullet(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Area damage hits every collider within colliderDistance, on any layer, with no check
        // against hitedObjects.
        if (isDoDemageAfterHit)
        {
            collidedObjs = Physics2D.OverlapCircleAll(myTransform.position, colliderDistance);

            for (int a = 0; a < collidedObjs.Length; a++)
            {
                GameCenter.Instance.AttackToEnemy(collidedObjs[a].transform);
            }
        }
        DestroyBullet();
    }
    /// <summary>
    /// Returns whether the animation was played, so callers decide between chaining on its Complete
    /// event and continuing at once. Resetting to the setup pose keeps bones left by the previous
    /// animation from carrying over. The time scale is set for each animation on track 0.
    /// </summary>
    bool PlayAnim(BulletAnimation theAnim, bool isLoop)
    {
        if (theAnim.hasAnim)
        {
            if (myAnim.skeleton == null)
            {
                myAnim.enabled = false;
                myAnim.enabled = true;
            }
            if (myAnim.state == null)
            {
                Debug.LogError("skeleton state is null");
            }
            myAnim.skeleton.SetToSetupPose();
            myAnim.state.SetAnimation(0, theAnim.animName, isLoop);
            myAnim.state.TimeScale = theAnim.animSpeed;
        }
        return theAnim.hasAnim;
    }

    int GetPower()
    {

        int power = 0;

        return power;
    }

    float GetCharacterSpeed()
    {
        if (GameInfo.Instance.role == null)
        {
            return 0;
        }

        if (GameInfo.Instance.role.m_System == null)
        {
            return 0;
        }

        // Returns Contant.LayerSpeed[1] while the role's m_MoveDir is anything other than 2, and 0
        // if the role or its system is missing.
        if (GameInfo.Instance.role.m_System.m_MoveDir != 2)
        {
            return Contant.LayerSpeed[1];
        }
        return 0;
    }

    void PlayHitFX()
    {
        PlayHitSfx();
        // isPlayFx limits the hit effect to once per spawn. The effect is parented under the map
        // layer, so it is not tied to the bullet's transform.
        if (!isPlayFx)
        {
            if (fxHit != null)
            {
                Transform hitFx;
                hitFx = ((GameObject)Instantiate(fxHit)).transform;
                hitFx.position = myTransform.position;
                hitFx.parent = GameInfo.Instance.GetMapLayerOne();
            }
            isPlayFx = true;
        }

    }

    void PlayHitSfx()
    {
        if (!isPlaySfx)
        {
            if (sound_hit != null)
            {
                AudioManager.Instance.PlayObjSfx(sound_hit);
            }
            isPlaySfx = true;
        }
    }

    /// <summary>
    /// Unlike PlayHitFX, this has no once-only flag, so it spawns an effect and plays the sound on
    /// every trigger contact.
    /// </summary>
    void PlaySigleFX()
    {
        if (fxHit != null)
        {
            Transform hitFx;
            hitFx = ((GameObject)Instantiate(fxHit, myTransform.position, Quaternion.identity)).transform;
            hitFx.parent = GameInfo.Instance.GetMapLayerOne();
        }

        if (sound_hit != null)
        {
            AudioManager.Instance.PlayObjSfx(sound_hit);
        }
    }


}
