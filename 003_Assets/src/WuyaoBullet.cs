/*
 * Drives one boss projectile's Spine animation and does a single hit check on the player part way
 * through it. PlayAttack or PlayAttackB flips the skeleton, plays an animation once on track 0 and
 * starts a coroutine. The coroutine waits for a set fraction of the animation, then tests a box
 * against the player transform taken from GameInfo.role. On completion, BulletEnd spawns an end
 * effect, resets the pose, calls the handler set by SetBulletEnd and unsubscribes itself, so
 * OnEnable must run again before another completion is handled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class WuyaoBullet : MarsBehaviour {
    [System.Serializable]
    public class DemageDistance {
        public float width;
        public float height;
    }

    public delegate void EndDelegate();
    public EndDelegate OnEnd;

    public string[] anim_attackA;
    public string anim_attackB;
    public SkeletonAnimation bulletSpine;

    public Transform effect_end;
    public AudioClip sound_bulletA;
    public AudioClip sound_BulletB;
    public float endTimeA;
    public float endTimeB;
    Transform targetTrans;
    Transform myTrans;
    public DemageDistance attackADistance;
    public DemageDistance attackBDistance;

    void OnEnable() {
        bulletSpine = this.GetInterfaceComponent<SkeletonAnimation>();
        myTrans = transform;
        bulletSpine.state.Complete += BulletEnd;
        // The target is filled only when empty, and Update keeps retrying each frame while a role
        // exists.
        if (MarsSingelton<GameInfo>.Instance.role != null && targetTrans == null) {
            targetTrans = MarsSingelton<GameInfo>.Instance.role.m_Character;
        }
	}

    // Update target position
	void Update () {
        if (MarsSingelton<GameInfo>.Instance.role == null) {
            return;
        }

        if (targetTrans == null) {
            targetTrans = MarsSingelton<GameInfo>.Instance.role.m_Character;
        }
    }
     
    // Range Non-physics Casting
    public void PlayAttack(bool isFilpx) {
        // Random.Range with ints excludes the upper bound, so each entry of anim_attackA can be
        // chosen.
        int anim_index = Random.Range(0, anim_attackA.Length);
        SetAnimFilpX(isFilpx);
        bulletSpine.state.SetAnimation(0, anim_attackA[anim_index], false);
        StartCoroutine(StartDoDemageA());
    }

    IEnumerator StartDoDemageA() {
        // endTimeA is a fraction of the animation: with an end time of 1.2 s and endTimeA 0.5, the
        // hit check runs once at about 0.6 s. With no current track the ratio is 0/1 and the loop
        // keeps waiting. A value of 0 or less checks at once without yielding.
        while (GetTime(0) / GetEndTime(0) < endTimeA) {
            yield return null;
        }
        DoDemageA();
    }

    void DoDemageA() {
        // Hit box is centred on the bullet in x, width 1 wide means 0.5 either side; the height
        // test compares the player's y relative to the bullet with the height value.
        if (Mathf.Abs(myTrans.position.x - targetTrans.position.x) <= 0.5f * attackADistance.width) {
            if (targetTrans.position.y - myTrans.position.y <= attackADistance.height) {
                MarsSingelton<GameCenter>.Instance.AttackToCharacter(1, 0);
            }
        }
    }

    public void PlayAttackB(bool isFlipX) {
        SetAnimFilpX(isFlipX);
        bulletSpine.state.SetAnimation(0, anim_attackB, false);
        StartCoroutine(StartDoDemageB());
    }

    IEnumerator StartDoDemageB() {
        while (GetTime(0) / GetEndTime(0) < endTimeB) {
            yield return null;
        }
        DoDemageB();
    }

    void DoDemageB() {
        // Same box test as DoDemageA, using attackBDistance.
        if (Mathf.Abs(myTrans.position.x - targetTrans.position.x) <= 0.5f * attackBDistance.width) {
            if (targetTrans.position.y - myTrans.position.y <= attackBDistance.height) {
                MarsSingelton<GameCenter>.Instance.AttackToCharacter(1, 0);
            }
        }
    }
    
    // Event Callbacks
    public void SetBulletEnd(EndDelegate _event) {
        // Clearing first means only the most recent handler is called.
        OnEnd = null;
        OnEnd += _event;
    }

    void BulletEnd(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (effect_end != null) {
            Instantiate(effect_end, transform.position, Quaternion.identity);
        }
        bulletSpine.skeleton.SetToSetupPose();

        if (OnEnd != null) {
            OnEnd();
        }

        bulletSpine.state.Complete -= BulletEnd;
    }

    void SetAnimFilpX(bool isFilpX) {
        bulletSpine.skeleton.FlipX = isFilpX;
    }

    float GetEndTime(int indexOfEntry = 0) { 
        // With no entry on the track, 1 is returned, so the wait loops divide 0 by 1 rather than
        // by zero.
        if (!ReferenceEquals(bulletSpine.state.GetCurrent(indexOfEntry), null)) {
            return bulletSpine.state.GetCurrent(indexOfEntry).EndTime;
        }
        return 1;
    }

    float GetTime(int indexOfEntry = 0) {
        if (!ReferenceEquals(bulletSpine.state.GetCurrent(indexOfEntry), null)) {
            return bulletSpine.state.GetCurrent(indexOfEntry).Time;
        }
        return 0;
    }

    // Visualize attack areas
    void OnDrawGizmos() {
        // Draws attack A's box in red and B's in green. Each is a rectangle width wide, centred on
        // the bullet, from its y up to height, which matches the upper limit of the hit tests. The
        // hit tests themselves set no lower limit.
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position - Vector3.right * attackADistance.width * 0.5f, transform.position + Vector3.right * attackADistance.width * 0.5f);
        Gizmos.DrawLine(transform.position - Vector3.right * attackADistance.width * 0.5f, transform.position - Vector3.right * attackADistance.width * 0.5f + Vector3.up * attackADistance.height);
        Gizmos.DrawLine(transform.position + Vector3.right * attackADistance.width * 0.5f, transform.position + Vector3.right * attackADistance.width * 0.5f + Vector3.up * attackADistance.height);
        Gizmos.DrawLine(transform.position - Vector3.right * attackADistance.width * 0.5f + Vector3.up * attackADistance.height, transform.position + Vector3.right * attackADistance.width * 0.5f + Vector3.up * attackADistance.height);

        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position - Vector3.right * attackBDistance.width * 0.5f, transform.position + Vector3.right * attackBDistance.width * 0.5f);
        Gizmos.DrawLine(transform.position - Vector3.right * attackBDistance.width * 0.5f, transform.position - Vector3.right * attackBDistance.width * 0.5f + Vector3.up * attackBDistance.height);
        Gizmos.DrawLine(transform.position + Vector3.right * attackBDistance.width * 0.5f, transform.position + Vector3.right * attackBDistance.width * 0.5f + Vector3.up * attackBDistance.height);
        Gizmos.DrawLine(transform.position - Vector3.right * attackBDistance.width * 0.5f + Vector3.up * attackBDistance.height, transform.position + Vector3.right * attackBDistance.width * 0.5f + Vector3.up * attackBDistance.height);
    }
}
