/*
 * Runs a one-shot death sequence on an enemy's Spine skeleton. Each enable clears the flags, lifts
 * the object half a unit and pushes its 2D rigidbody upward. The first Update that finds a
 * skeleton then plays the non-looping "start" clip. When that clip completes, the skeleton returns
 * to its setup pose.
 */
using UnityEngine;

public class DeadBehaviour : MarsBehaviour
{
    public Transform m_enemy;
    public Transform groundPoint;
    public float groundCircleRadius;
    public LayerMask groundLayers;

    public float Mass = 2f;

    public float oriDropSpeed = 3f;

    private Transform myTransform;

    private Collider2D groundCollider;

    private bool isGrounded = false;
    private bool isUsed = false;

    private float dropSpeed = 0;

    private SkeletonAnimation m_skeletonAnimation;

    private float oriHeight;
    void OnEnable()
    {
        m_skeletonAnimation = m_enemy.GetComponent<SkeletonAnimation>();

        isGrounded = false;
        isUsed = false;
        dropSpeed = 4;
        myTransform = transform;
        oriHeight = myTransform.position.y;
        myTransform.position += Vector3.up * 0.5f;
        rigidbody2D.AddForce(Vector2.up * 10);
    }


    // Update is called once per frame
    void Update()
    {
        if (m_skeletonAnimation != null)
        {
            if (!isUsed)
            {
                Dead();
                isUsed = true;
            }
        }

    }

    void Dead()
    {
        m_skeletonAnimation.state.SetAnimation(0, "start", false);
        // GetCurrent(0) returns the entry that SetAnimation just placed on track 0. SetPose
        // therefore fires when this clip completes, not when an earlier clip does.
        m_skeletonAnimation.state.GetCurrent(0).Complete += SetPose;
    }

    void SetPose(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        m_skeletonAnimation.skeleton.SetBonesToSetupPose();
        m_skeletonAnimation.skeleton.SetToSetupPose();
    }
}
