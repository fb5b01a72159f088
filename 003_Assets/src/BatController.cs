/*
 * A rideable bat partner. Init runs from OnEnable: it registers the bat with PetManager and
 * GameInfo, places it at the start point and reads how long a ride lasts. Each frame, Update calls
 * the inherited Render, which runs the handlers on PartnerEvent and then applies the movement they
 * added. MoveInCamera starts a chain: MoveIn flies the bat to the fly point, DoSkill hands over to
 * SpecialAction, and SpecialAction flies to the character and carries it on m_RidePoint while
 * MoveUp lifts it. When the OffCharacter coroutine has timed the ride, it releases the character
 * and queues MoveOut, which flies the bat to the back point and then calls PetManager.ClearBat.
 */
using UnityEngine;
using System.Collections;

public class BatController : PartnerController {

    public Transform m_RidePoint;

    bool m_initSucceed;
    bool m_isAction;
    bool m_isPatrol;
    bool m_isBack;
    /// <summary>
    /// True while no character is riding. SpecialAction clears it at pick-up and OffTheCharacter
    /// sets it again, and MoveOutCamera does nothing while it is false.
    /// </summary>
    bool m_isOff;
    /// <summary>
    /// Set by Stop and cleared by Resume or OnEnable. While it is true, MoveInCamera returns
    /// without calling the bat in; a ride already under way goes on.
    /// </summary>
    bool m_isStopDoSkill;

    float m_patrolSpeed;
    float m_PatrolDistance;
    /// <summary>
    /// Ride length in seconds, read in Init for the bat's current level. OffCharacter counts
    /// curDuration up to it.
    /// </summary>
    float m_duration; 
    float curDuration;
    public float m_SpeedTimeAfterDead = 2f;
    public float m_Time = 10f;

    float m_GFloor = 3.6f;
    float m_SecondFloor = 6.6f;
    float m_ThirdFloor = 7.6f;

    bool hasCallPlatform = false;

    AudioClip sfx_doskill;
    AudioClip sfx_in;

    public delegate void EndDelegate();
    public EndDelegate OnEnd;

    void OnEnable () {
        Init();
        m_isStopDoSkill = false;
    }

    void Update () {
        Render();
    }

    public override void MoveIn() {
        // Handlers add a speed, not a step: Move in the base class scales m_MoveMent by
        // Time.deltaTime. So the bat travels m_MoveInSpeed units per second toward the fly point
        // and hands over to DoSkill, not Patrol, once within 0.5 units.
        if (Vector3.Distance(myTransform.position, m_TargetPoint.position) >= 0.5f) {
            m_direction = (m_TargetPoint.position - myTransform.position).normalized;
            m_MoveMent += m_direction * m_MoveInSpeed;
        }
        else {
            PartnerEvent -= MoveIn;
            DoSkill();
        }
    }

    public override void MoveOut() {
        if (m_backPoint != null) {
            if (Vector3.Distance(myTransform.position, m_backPoint.position) > 0.5f) {
                m_direction = (m_backPoint.position - myTransform.position).normalized;
                m_MoveMent += m_direction * m_MoveInSpeed;
            }
            else {
                PartnerEvent -= MoveOut;
                m_PartnerState = PartnerState.Start;

                MarsSingelton<PetManager>.Instance.ClearBat();
            }
        }
    }

    public override void Init() {
        MarsSingelton<PetManager>.Instance.RegisterBat(this);
        m_TargetPoint = MarsSingelton<GameManager>.Instance.partnerFlyPoint;
        m_startPoint = MarsSingelton<GameManager>.Instance.partnerStartPoint;
        m_backPoint = MarsSingelton<GameManager>.Instance.partnerFlyBackPoint;

        // base.Init has to run before the lines below, because it sets myTransform and
        // m_spineAnimation, which they use.
        base.Init();

        m_isOff = true;
        MarsSingelton<GameInfo>.Instance.RegisterBat(myTransform);

        m_spineAnimation.PlayAnimation(m_spineAnimation.PartnerFly);
        m_PartnerState = PartnerState.Start;

        int level = MarsSingelton<DataManager>.Instance.GetRolePetLevel(PetID.BAT);
        m_duration = MarsSingelton<DataManager>.Instance.GetPetDuration(1001, level);

        myTransform.position = m_startPoint.position;

        sfx_doskill = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_DOSKILLS[PetID.BAT]);
        sfx_in = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_IN[PetID.BAT]);
    }

    public override void Render() {
        base.Render();

        switch (m_PartnerState) {
            case PartnerState.Start:
                break;
            case PartnerState.Patrol:
                break;
            case PartnerState.Action:
                break;
            case PartnerState.TimeOut:
                break;
        }
    }

    void MoveAway() {
        if (myTransform.position.y < 5f) {
            m_MoveMent += Vector3.up * m_MoveSpeed;
        }
        if (myTransform.position.x < 18f) {
            m_MoveMent += Vector3.right * m_MoveInSpeed;
        }
        else {
            gameObject.SetActive(false);
        }
    }

    void Patrol() {
        if (Time.frameCount % 600 == 0 && m_isAction == false && m_isPatrol == false && UnityEngine.Random.Range(0, 2) == 0) {
            m_isPatrol = true;
            m_isBack = false;
            m_patrolSpeed = 0;
            m_PatrolDistance = 0f;
        }
        if (m_isPatrol) {
            if (m_isBack == false) {
                m_patrolSpeed = Mathf.Lerp(m_patrolSpeed, 3.6f, 1 * Time.deltaTime);//加速运动
                m_MoveMent += Vector3.right * m_patrolSpeed;
                m_PatrolDistance += m_patrolSpeed;
                if (myTransform.position.x >= 7f) {
                    m_isBack = true;
                }
            }
            else {
                m_MoveMent -= Vector3.right * 2f;
                m_PatrolDistance -= 2f;
                if (myTransform.position.x <= 2.7f) {
                    m_isBack = false;
                    m_isPatrol = false;
                }
            }
        }
    }

    void MoveToThirdFloor() {
        if (myTransform.position.y < m_ThirdFloor) {
            m_MoveMent += Vector3.up * m_MoveSpeed;
        }
        else {
            myTransform.position += new Vector3(0f, m_ThirdFloor - myTransform.position.y, 0f);
        }
    }

    void MoveToSecFloor() {
        if (myTransform.position.y < m_SecondFloor) {
            m_MoveMent += Vector3.up * m_MoveSpeed;
        }
        else {
            m_MoveMent -= Vector3.up * m_MoveSpeed;
        }
    }

    void MoveToGFloor() {
        if (myTransform.position.y > m_GFloor) {
            m_MoveMent -= Vector3.up * m_MoveSpeed;
        }
        else {
            myTransform.position += new Vector3(0f, m_GFloor - myTransform.position.y, 0f);
        }
    }

    void HeightAction() {
        if (m_Doctor.position.y >= m_SecondFloor - 1f) {
            MoveToThirdFloor();
        }
        else if (m_Doctor.position.y >= m_GFloor - 1f) {
            MoveToSecFloor();
        }
        else {
            MoveToGFloor();
        }
    }

    public override void MoveInCamera() {
        if (!m_isStopDoSkill) {
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_in);

            // Assigning null first drops every handler still on PartnerEvent, such as MoveOut or
            // MoveUp. MoveIn then runs alone and can't be subscribed twice.
            PartnerEvent = null;
            PartnerEvent += MoveIn;
        }
    }

    public override void MoveOutCamera() {
        if (!m_isOff) {
            return;
        }

        PartnerEvent += MoveOut;
    }

    public void MoveOutUpCamera() {
        PartnerEvent += MoveOutUp;
    }

    void MoveOutUp() {

    }

    public override void SpecialAction() {
        // Flies toward the character at m_MoveToCharacterSpeed until within 0.2 units. The pick-up
        // also happens once the bat is at or below y -0.5, whatever the distance.
        if (Vector3.Distance(myTransform.position, m_Doctor.position) >= 0.2f && myTransform.position.y > -0.5f) {
            m_direction = (m_Doctor.position - myTransform.position).normalized;
            m_MoveMent += m_direction * m_MoveToCharacterSpeed;
        }
        else {
            // At pick-up the character stops running and flies. It is parented to m_RidePoint at
            // its local origin, so it moves with the bat, and the map speed becomes
            // m_SpeedTimeAfterDead until OffTheCharacter sets it back to 1.
            MarsSingelton<GameCenter>.Instance.StopCharacter();
            MarsSingelton<GameCenter>.Instance.Fly();
            m_Doctor.parent = m_RidePoint;
            m_Doctor.localPosition = Vector3.zero;
            PartnerEvent -= SpecialAction;

            MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(m_SpeedTimeAfterDead);
            m_isOff = false;
            // Started by name, so this string has to match the coroutine's method name.
            // StartCoroutine runs the coroutine up to its first yield at once, so with an
            // m_duration of 0 the character is released before MoveUp is added below.
            StartCoroutine("OffCharacter");

            PartnerEvent += MoveUp;
        }
    }

    void OffTheCharacter() {
        if (OnEnd != null) {
            OnEnd();
        }

        MarsSingelton<GameCenter>.Instance.RestartCharacter();
        MarsSingelton<GameCenter>.Instance.StopFly();
        m_Doctor.parent = null;
        MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(1f);
        // Has to be set before MoveOutCamera, which returns early while m_isOff is false.
        m_isOff = true;
        MoveOutCamera();
    }

    public IEnumerator OffCharacter() {
        // Example: with m_duration 10, the platform is called on the first frame where curDuration
        // reaches 9. The loop ends on the frame after it reaches 10. With m_duration 1 or less,
        // the call comes on the first pass.
        curDuration = 0;
        hasCallPlatform = false;
        while (m_duration > curDuration) {
            curDuration += Time.deltaTime;
            if (m_duration - curDuration <= 1f && !hasCallPlatform) {
                MarsSingelton<PlatformController>.Instance.CallPlatform(2f);
                hasCallPlatform = true;
            }
            yield return null;
        }

        OffTheCharacter();
    }

    void MoveUp() {
        if (myTransform.position.y < 4.5f) {
            m_MoveMent += Vector3.up * m_MoveSpeed;
        }
        else {
            PartnerEvent -= MoveUp;
        }
    }

    public override void DoSkill() {
        // Adding SpecialAction during the PartnerEvent call that ran MoveIn doesn't change that
        // call's invocation list, so SpecialAction first runs on the next frame.
        m_isAction = true;
        PartnerEvent += SpecialAction;
        m_PartnerState = PartnerState.Action;

        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_doskill);
    }

    public override void TimeOut() {
        // Only the Patrol state can turn into TimeOut. The bat's own MoveIn leads to Action, not
        // Patrol.
        if (m_PartnerState == PartnerState.Patrol) {
            m_PartnerState = PartnerState.TimeOut;
        }
    }

    public void Stop() {
        m_isStopDoSkill = true;
    }

    public void Resume() {
        m_isStopDoSkill = false;
    }
    internal void Exit()
    {
        // Also ends a running OffCharacter, so the release in OffTheCharacter doesn't happen.
        StopAllCoroutines();
    }
}
