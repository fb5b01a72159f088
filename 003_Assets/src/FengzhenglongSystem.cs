/*
 * Controls a companion pet that flies in beside the player, patrols, follows the player's height
 * and periodically destroys traps. MakePetIn moves it to the fly point. ResetPet then waits petCD
 * seconds, and DoSkill runs a lightning phase for petDuration seconds, after which the cooldown
 * restarts. MakePetOut sends it to the exit point. While isOut is true, Update does nothing and
 * ResetPet will not start. Each frame, Patrol and HeightAction add velocity into frameMovemet, and
 * Move applies it scaled by deltaTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FengzhenglongSystem : MarsBehaviour {

    public int petID;
    public float patrolInterval;
    public float moveSpeed;
    public SkeletonAnimation petAnim;
    public FengzhenglongAnimation myAnim;
    public GameObject fx_lightning;
    private bool isPatroling;
    private bool isPatrolBack;
    private bool isOut;
    private Transform characterTrans;
    private Vector3 frameMovemet;
    private float gFloor = 3.6f;
    private float secondFloor = 6.6f;
    private float thirdFloor = 7.6f;
    private float currentPatrolTime;
    private float patrolDistance;
    private float patrolSpeed;

    private int petCD;
    private int petDuration;

    private Transform myTrans;
    private Vector3 posStart;
    private Vector3 posFly;
    private Vector3 posOut;
    private List<GameInfo.TrapInfo> toKillList = new List<GameInfo.TrapInfo>();

    private AudioClip sfx_doskill;
    private AudioClip sfx_in;
    private Vector3 theDir;

    private Vector3 frameDirection;

    private bool isStopPet;

    void OnEnable() {
        Init();
    }

    public void Init() {
        MarsSingelton<PetManager>.Instance.RegisterFengzhenglong(this);
        // The level lookup uses petID minus 1001; e.g. petID 1004 reads entry 3. Both values are
        // ints, so cooldown and duration are whole seconds.
        petCD = MarsSingelton<DataManager>.Instance.GetPetCD(petID, MarsSingelton<DataManager>.Instance.GetRolePetLevel(petID - 1001));
        petDuration = MarsSingelton<DataManager>.Instance.GetPetDuration(petID, MarsSingelton<DataManager>.Instance.GetRolePetLevel(petID - 1001));
        // Starts out, so Update stays idle until MakePetIn brings the pet to the fly point.
        isOut = true;
        myTrans = transform;
        characterTrans = MarsSingelton<GameInfo>.Instance.role.m_Character;
        myAnim.Init(petAnim);
        posStart = MarsSingelton<GameManager>.Instance.partnerStartPoint.position;
        posFly = MarsSingelton<GameManager>.Instance.partnerFlyPoint.position;
        posOut = MarsSingelton<GameManager>.Instance.partnerFlyBackPoint.position;
        myTrans.position = posStart;
        MarsSingelton<GameInfo>.Instance.RegisterLong(myTrans);
        sfx_doskill = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_DOSKILLS[3]);
        sfx_in = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_IN[3]);
    }

    void DestroySelf() {
        MarsSingelton<GameInfo>.Instance.ClearLong();
    }

    public void ResetPet() {
        if (isOut)
            return;
        StartCoroutine(BeginCD());
    }

    private IEnumerator BeginCD() {
        yield return new WaitForSeconds(petCD);

        DoSkill();
    }

    public void MakePetIn() {
        // Stop blocks only entering; a pet that is already in keeps running.
        if (isStopPet)
            return;

        if (!isOut)
            return;
        StopAllCoroutines();
        StartCoroutine("MovePetIn");
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_in);
    }

    public void MakePetOut() {
        if (isOut)
            return;
        StopAllCoroutines();
        StartCoroutine("MovePetOut");
    }

    IEnumerator MovePetIn() {
        // Moves in a straight line at moveSpeed and finishes once within 0.5 units of posFly. Only
        // then is the pet counted as in and the cooldown started.
        while (Vector3.Distance(myTrans.position, posFly) >= 0.5f) {
            theDir = (posFly - myTrans.position).normalized;
            myTrans.position += theDir * moveSpeed * Time.deltaTime;
            yield return null;
        }
        isOut = false;
        ResetPet();
    }

    IEnumerator MovePetOut() {
        // Marked out at the start, so Update and ResetPet stop at once while the pet flies away.
        isOut = true;
        while (Vector3.Distance(myTrans.position, posOut) >= 0.5f) {
            theDir = (posOut - myTrans.position).normalized;
            myTrans.position += theDir * moveSpeed * Time.deltaTime;
            yield return null;
        }
    }

    public void Update() {
        if (isOut)
            return;
        Patrol();
        HeightAction();
        Move();
    }

    void Patrol() {
        currentPatrolTime += Time.deltaTime;
        // Every patrolInterval seconds, Random.Range(0, 2) gives a 50% chance to begin a patrol
        // run.
        if (currentPatrolTime >= patrolInterval) {
            if (Random.Range(0, 2) == 0) {
                isPatroling = true;
                isPatrolBack = false;
                patrolSpeed = 0;
                patrolDistance = 0;
            }
            currentPatrolTime = 0;
        }
        if (isPatroling) {
            if (!isPatrolBack) {
                // patrolSpeed eases toward 3.6 and is added as a velocity, so the outward speed
                // ramps up, while the return uses a fixed 2 units per second.
                patrolSpeed = Mathf.Lerp(patrolSpeed, 3.6f, Time.deltaTime);
                frameMovemet += Vector3.right * patrolSpeed;
                patrolDistance += patrolSpeed;
                // Turns back once x reaches 7, and the patrol ends once the pet is back at x 2.7
                // or less.
                if (myTrans.position.x >= 7) {
                    isPatrolBack = true;
                }
            } else {
                frameMovemet -= Vector3.right * 2f;
                patrolDistance -= 2f;
                if (myTrans.position.x <= 2.7f) {
                    isPatrolBack = false;
                    isPatroling = false;
                }
            }
        }
    }

    void Move() {
        myTrans.position += frameMovemet * Time.deltaTime;
        frameMovemet = Vector3.zero;
    }

    void MoveToGFloor() {
        // Above the floor it descends at moveSpeed; at or below the floor it snaps exactly to
        // gFloor.
        if (myTrans.position.y > gFloor)
            frameMovemet -= Vector3.up * moveSpeed;
        else
            myTrans.position += new Vector3(0, gFloor - myTrans.position.y);
    }

    void MoveToSecondFloor() {
        // Moves up or down toward secondFloor at moveSpeed with no snap, so y alternates around
        // it.
        frameMovemet += myTrans.position.y < secondFloor ? Vector3.up * moveSpeed : -Vector3.up * moveSpeed;
    }

    void MoveToThirdFloor() {
        if (myTrans.position.y < thirdFloor)
            frameMovemet += Vector3.up * moveSpeed;
        else
            myTrans.position += new Vector3(0, thirdFloor - myTrans.position.y);
    }

    void HeightAction() {
        // Player height picks the floor: e.g. y 6.0 (at least 5.6) uses the third floor, y 3.0 (at
        // least 2.6) uses the second, and lower uses the ground floor.
        if (characterTrans.position.y >= secondFloor - 1)
            MoveToThirdFloor();
        else if (characterTrans.position.y >= gFloor - 1)
            MoveToSecondFloor();
        else
            MoveToGFloor();
    }

    void DoSkill() {
        myAnim.Light();
        StartCoroutine(LightToPatrol());
    }

    IEnumerator LightToPatrol() {
        float theDuration = 0;
        // Runs every frame for petDuration seconds and kills at most one trap per frame.
        while (theDuration < petDuration) {
            theDuration += Time.deltaTime;
            toKillList.Clear();
            for (int i = 0; i < MarsSingelton<GameInfo>.Instance.currentTraps.Count; i++) {
                // Only traps with x above 0 and at most 7 are struck, and the break limits each
                // frame to the first match in list order.
                if (MarsSingelton<GameInfo>.Instance.currentTraps[i].trapTrans.position.x <= 7) {
                    if (MarsSingelton<GameInfo>.Instance.currentTraps[i].trapTrans.position.x > 0) {
                        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_doskill);
                        Transform _lightning = (Instantiate(fx_lightning) as GameObject).transform;
                        _lightning.position = MarsSingelton<GameInfo>.Instance.currentTraps[i].trapTrans.position;
                        _lightning.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
                        MarsSingelton<GameInfo>.Instance.KillTrap(MarsSingelton<GameInfo>.Instance.currentTraps[i]);
                        break;
                    }
                }
            }
            yield return null;
        }
        myAnim.PlayDefaultAnim();
        // Restarts the cooldown; ResetPet returns early if the pet has been sent out in the
        // meantime.
        ResetPet();
    }

    internal void Stop() {
        isStopPet = true;
    }

    internal void Resume() {
        isStopPet = false;
    }
}
