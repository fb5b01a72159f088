/*
 * Plays a trap's death effect: on enable it lifts the object and knocks it upward, then plays the
 * death skeleton's start clip once and snaps the skeleton back to its setup pose when that clip
 * completes.
 */
using UnityEngine;
using PathologicalGames;
public class TrapDeathBehaviour : MonoBehaviour {
    public Transform deathAnimTrans;
    private Transform myTransform;
    private bool isUsed;
    private SkeletonAnimation m_skeletonAnimation;
    void OnEnable()
    {
        m_skeletonAnimation = deathAnimTrans.GetComponent<SkeletonAnimation>();
        // isUsed is cleared on every enable so a reused object plays the clip again.
        isUsed = false;
        myTransform = transform;
        myTransform.position += Vector3.up * 0.5f;
        rigidbody2D.AddForce(Vector2.up * 10f, ForceMode2D.Impulse);
    }
    void Update()
    {
        if (m_skeletonAnimation!=null&&!isUsed)
        {
            Dead();
            isUsed = true;
        }
    }
    private void Dead()
    {
        m_skeletonAnimation.state.SetAnimation(0, "start", false);
        // The handler is attached to the track entry just started, so it fires when this play of
        // start finishes.
        m_skeletonAnimation.state.GetCurrent(0).Complete += SetPose;
    }
    private void SetPose(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        m_skeletonAnimation.skeleton.SetBonesToSetupPose();
        m_skeletonAnimation.skeleton.SetToSetupPose();
    }
}
