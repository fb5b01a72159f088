/*
 * A timed pet runs a repeating cycle. In S_CD a cooldown counts down, in S_ICON a pickup icon is
 * shown, S_DURATION runs once the icon is taken, and in S_END the monster walks off before the
 * cooldown starts again. Update calls the handler for the current state and then the OnMonster
 * delegate, which carries the per-frame icon and floor movements; these are added and removed as
 * the phases change. Nothing happens in S_START until Resume or Restart calls BeginCD, and in
 * S_STOP the state handlers don't run.
 */
using UnityEngine;

public class MonsterController : MarsBehaviour {

    public enum MonsterState {
        S_START,
        S_CD,
        S_ICON,
        S_DURATION,
        S_END,
        S_STOP
    }

    public delegate void MonsterDelegate();
    public MonsterDelegate OnMonster;

    public MonsterState monsterState = MonsterState.S_START;

    public Transform mountingGround;
    public Transform enableIcon;

    private Transform myTranform;
    private Transform targetPosition;
    private Transform curGround;
    private Transform monsterIcon;

    private float CD = 0;//获得时间
    private float duration = 0;//持续时间

    /// <summary>
    /// curCD and curDuration count down from CD and duration. BeginCD refills both through Reset,
    /// so each cycle starts with the full times.
    /// </summary>
    private float curCD = 0;//获得时间
    private float curDuration = 0;//持续时间

    private float curIconTime = 0;

    private bool canDoSkill;
    private bool isGetIcon = false;
    private bool isGetCharacter = false;
    private bool isExit = false;

    private Vector3 movement;

    private SpineAnimationManager mySpineAnim;

    private AudioClip sfx_in;
    private AudioClip sfx_step;

    void Start() {
        myTranform = transform;
        mySpineAnim = GetInterfaceComponent<SpineAnimationManager>();
        targetPosition = MarsSingelton<GameManager>.Instance.characterParkourPoint;
        // DoDuration raises this to 0 once the monster is attached to the character.
        myTranform.renderer.sortingOrder = -1;

        int level = MarsSingelton<DataManager>.Instance.GetRolePetLevel(PetID.V_MONSTER);
        CD = MarsSingelton<DataManager>.Instance.GetPetCD(1007, level);
        duration = MarsSingelton<DataManager>.Instance.GetPetDuration(1007, level);

        isExit = true;
        
        canDoSkill = true;

        sfx_in = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_IN[PetID.V_MONSTER]);

        // Start only loads data and sounds. The first cooldown waits for a Resume or Restart.
        monsterState = MonsterState.S_START;
    }

    void Reset() {
        curCD = CD;
        curDuration = duration;
    }

    void Update() {
        switch (monsterState) {
            case MonsterState.S_START:
                break;
            case MonsterState.S_CD:
                DoCD();
                break;
            case MonsterState.S_ICON:
                break;
            case MonsterState.S_DURATION:
                DoDuration();
                break;
            case MonsterState.S_END:
                DoEnd();
                break;
        }

        // Runs after the state handler on every frame and in every state, S_STOP included, so icon
        // and floor movements continue while stopped.
        if (OnMonster != null) {
            OnMonster();
        }
    }

    void BeginCD() {
        // After Stop this does nothing, so the cycle halts at the next point where it would
        // restart.
        if (monsterState != MonsterState.S_STOP) {
            Reset();
            monsterState = MonsterState.S_CD;
        }
    }

    void DoCD() {
        if (curCD > 0) {
            curCD -= Time.deltaTime;
        }
        else {
            BeginIcon();
        }
    }

    void BeginIcon() {
        if (monsterState != MonsterState.S_STOP) {
            monsterIcon = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, enableIcon);
            monsterIcon.position = new Vector3(myTranform.position.x, 4.5f, myTranform.position.z);
            curIconTime = 0;
            OnMonster += DoIcon;
            monsterState = MonsterState.S_ICON;
        }
    }

    void DoIcon() {
        // The icon slides right at 3 units per second and is held at x 3.6. An icon spawned at x 0
        // takes 1.2 seconds to get there.
        if (monsterIcon.position.x < 3.6f) {
            monsterIcon.position += Vector3.right * Time.deltaTime * 3;
        }
        else {
            monsterIcon.SetX(3.6f);
            // Once the icon is at x 3.6, the character has one second to come within 1 unit of it.
            // The Vector2 casts drop z from the distance, and no pickup is allowed in S_STOP.
            if (curIconTime < 1) {
                curIconTime += Time.deltaTime;
                if (monsterState != MonsterState.S_STOP && Vector2.Distance((Vector2)MarsSingelton<GameInfo>.Instance.role.m_Character.position, (Vector2)monsterIcon.position) <= 1f) {
                    isGetIcon = true;
                    CTransform.Despawn(monsterIcon);
                    monsterIcon = null;
                    MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_in);
                    BeginDutation();
                    OnMonster -= DoIcon;
                }
            }
            else if (monsterIcon.position.x < 15f) {
                monsterIcon.position += Vector3.right * Time.deltaTime * 3;
            }
            else {
                CTransform.Despawn(monsterIcon);
                monsterIcon = null;
                BeginCD();
                OnMonster -= DoIcon;
            }
        }
    }

    void BeginDutation() {
        MarsSingelton<PetManager>.Instance.ExcuteOetOutWithoutMounting();
        // The floor spawns 3 units below its resting height. MoveGroundUp raises it 3 units per
        // second, so it settles at y 0 after about one second.
        curGround = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, mountingGround, new Vector3(0f, -3f, 5f), Quaternion.identity);
        isGetCharacter = false;

        monsterState = MonsterState.S_DURATION;
        OnMonster += MoveGroundUp;
    }

    void DoDuration() {
        if (!isGetCharacter) {
            if (myTranform.position.x < targetPosition.position.x) {
                // Moves 5 units per second until it passes the parkour point.
                myTranform.position += Vector3.right * 5 * Time.deltaTime;
            }
            // isGetCharacter is set even if the character is dead, so the duration still counts
            // down. Only a living character gets the monster snapped to it and parented.
            if (Vector2.Distance((Vector2)myTranform.position, (Vector2)MarsSingelton<GameInfo>.Instance.role.m_Character.position) <= 1f) {
                if (MarsSingelton<GameInfo>.Instance.role.m_System.ctrlCharacterState != ControlCharacterState.Dead) {
                    myTranform.position = MarsSingelton<GameInfo>.Instance.role.m_Character.position;
                    myTranform.parent = MarsSingelton<GameInfo>.Instance.role.m_Character;
                    mySpineAnim.PlayAnimation(mySpineAnim.PartnerRunWithCharacter);
                    myTranform.renderer.sortingOrder = 0;
                }
                isGetCharacter = true;
            }
        }
        else if (curDuration > 0) {
            curDuration -= Time.deltaTime;
        }
        else {
            BeginEnd();
        }
    }

    void BeginEnd() {
        MarsSingelton<GameCenter>.Instance.OffMounting();
        isGetCharacter = false;
        MarsSingelton<PetManager>.Instance.ExcutePetInWitoutMount();
        monsterState = MonsterState.S_END;
    }

    void DoEnd() {
        // Walks left at 3 units per second to x -3, then jumps back to partnerStartPoint. It
        // starts the next cooldown there while MoveGroundDown sinks the floor.
        if (myTranform.position.x > -3) {
            myTranform.position -= Vector3.right * 3 * Time.deltaTime;
        }
        else {
            myTranform.position = MarsSingelton<GameManager>.Instance.partnerStartPoint.position;
            BeginCD();
            OnMonster += MoveGroundDown;
        }
    }

    void MoveGroundUp() {
        // ClearInfos can despawn the floor while this handler is queued, so the handler removes
        // itself when curGround is null.
        if (curGround == null) {
            OnMonster -= MoveGroundUp;
            return;
        }
        if (curGround.position.y < 0f) {
            curGround.position += Vector3.up * 3 * Time.deltaTime;
        }
        else {
            curGround.position = new Vector3(0f, 0f, 5f);
            OnMonster -= MoveGroundUp;
        }
    }

    void MoveGroundDown() {
        // The reverse of MoveGroundUp: the floor drops 3 units in about a second, then goes back
        // to the pool.
        if (curGround.position.y > -3f) {
            curGround.position -= Vector3.up * 3 * Time.deltaTime;
        }
        else {
            CTransform.Despawn(curGround);
            curGround = null;
            OnMonster -= MoveGroundDown;
        }
    }

    public void Stop() {
        monsterState = MonsterState.S_STOP;
    }

    public void Resume() {
        // Resume and Restart both start a new, full cooldown instead of continuing the old
        // countdown.
        monsterState = MonsterState.S_START;
        BeginCD();
    }

    public void ClearInfos() {
        // Returns any icon or floor still out to the pool. A despawned floor is also taken off the
        // sinking handler.
        if (monsterIcon != null) {
            CTransform.Despawn(monsterIcon);
        }
        // This despawns the spawned floor, not the mountingGround prefab.
        if (curGround != null) {
            CTransform.Despawn(curGround);
            curGround = null;
            OnMonster -= MoveGroundDown;
        }
        
    }

    internal void Restart()
    {
        monsterState = MonsterState.S_START;
        BeginCD();
    }


    internal void Exit()
    {
        // Has the same effect as Stop.
        monsterState = MonsterState.S_STOP;
    }
}
