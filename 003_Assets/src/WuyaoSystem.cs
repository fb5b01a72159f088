/*
 * Controls a boss through a small animation state machine layered on BossSystem. Init runs on
 * every OnEnable, resets the state to Boss_Default and loads any sound still missing. Idle, Run
 * and the two attacks change animState through SetBossState, which never leaves Boss_Dead.
 * isStartAttack blocks Idle and new attacks from the start of an attack until TurnToIdle, the only
 * place that clears it. Each attack places its projectile at the target's x on the boss's own y
 * and z, then spawns skull and blast effects.
 */
using UnityEngine;
using Spine;

public class WuyaoSystem : BossSystem {
    public enum ControlAnimState {
        Boss_Default,
        Boss_Idle,
        Boss_AttackA,
        Boss_AttackB,
        Boss_Run,
        Boss_Dead
    }
    public WuyaoAttack wuyaoAttacker;
    public GameObject fx_boomsmall;
    public GameObject fx_boombig;
    public GameObject fx_skullsmall;
    public GameObject fx_skullBig;

    bool isInit = false;
    Vector3 bulletPos = Vector3.zero;

    ControlAnimState animState;
    WuyaoAnimation curAnimController;

    AudioClip sound_opendoor;

    bool isStartAttack = false;

    void OnEnable() {
        isInit = false;
        Init();
    }

    public override void Init() {
        base.Init();
        // Run, Dead, the attacks and AnimComplete go through this cast. Idle uses the base
        // animationController.
        curAnimController = animationController as WuyaoAnimation;
        animState = ControlAnimState.Boss_Default;
        InitBossInfo(1);
        if (sound_death == null) {
            sound_death = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/DeathWuyao");
        }
        if (sound_in == null) {
            sound_in = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Wuyao_In");
        }
        if (sound_attack0 == null) {
            sound_attack0 = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Wuyao_Attack_0");
        }
        if (sound_attack1 == null) {
            sound_attack1 = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Wuyao_Attack_1");
        }
        if (sound_opendoor == null) {
            sound_opendoor = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCommon/OpenDoor_Wuyao");
        }
        isInit = true;
    }

    public void SetBossState(ControlAnimState _state) {
        if (animState != ControlAnimState.Boss_Dead) {
            animState = _state;
        }
    }

    public float GetFrameDistance() {
        if (animState == ControlAnimState.Boss_Run) {
            // Only while running does the motor's per-frame distance count; every other state
            // reports 0.
            return motor.GetFrameDistance();
        }
        return 0;
    }

    public override void Idle() {
        if (animState != ControlAnimState.Boss_Idle && !isStartAttack) {
            SetBossState(ControlAnimState.Boss_Idle);
            animationController.Idle();
        }
    }

    public override void Run(Vector3 _direction) {
        if (animState == ControlAnimState.Boss_AttackA || animState == ControlAnimState.Boss_AttackB) {
            return;
        }

        // The run animation restarts only on entering the state, while direction and motor input
        // are applied on every call.
        if (animState != ControlAnimState.Boss_Run) {
            SetBossState(ControlAnimState.Boss_Run);
            curAnimController.Run();
        }

        SetDirection(_direction);
        motor.InputMove(_direction);
    }

    public override void Dead() {
        // The state check makes the death sequence run once, since Boss_Dead cannot be left. It
        // plays both sounds, fires OnOpenDoor if a handler is set, grants the award and removes
        // the boss from GameInfo before ending the AI.
        if (animState != ControlAnimState.Boss_Dead) {
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_death);

            SetBossState(ControlAnimState.Boss_Dead);
      
            // Begin Set Destination Door
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_opendoor);


            if (!ReferenceEquals(MarsSingelton<GameInfo>.Instance.OnOpenDoor, null)) {
                MarsSingelton<GameInfo>.Instance.OnOpenDoor();
            }
            // End Set Destination Door

            DeathAward();

            MarsSingelton<GameInfo>.Instance.RemoveBoss(myTransform);
            MarsSingelton<GameManager>.Instance.ChargeBossPackage();
            MarsSingelton<GameRecord>.Instance.KillOneBoss(201);
            curAnimController.Dead();
            EndAI();
        }
    }

    void SpawnFx(Vector3 _pos, GameObject _tmpFx) {
        Transform fx = (Instantiate(_tmpFx) as GameObject).transform;
        fx.position = _pos;
        // World position is set before parenting, so _pos is a world point here. SpawnLocalFx
        // parents first and sets localPosition, so its _pos is relative to map layer one.
        fx.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
    }

    void SpawnLocalFx(Vector3 _pos, GameObject _tmpFx) {
        Transform fx = (Instantiate(_tmpFx) as GameObject).transform;
        fx.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
        fx.localPosition = _pos;
    }

    public void AttackA() {
        if(!isStartAttack) {
            isStartAttack = true;
            SetBossState(ControlAnimState.Boss_AttackA);
            bulletPos = new Vector3(targetTrans.position.x, myTransform.position.y, myTransform.position.z);            
            SpawnFx(bulletPos + Vector3.up, fx_skullsmall);
            wuyaoAttacker.DeployBulletA(bulletPos, direction);
            curAnimController.AttackA();
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_attack0);

            // Complete Events
            curAnimController.AnimComplete(TurnToIdle);
            curAnimController.AnimComplete(SpawnSmallBoom);
        }
    }

    void SpawnSmallBoom(Spine.AnimationState state, int trackIndex, int loopCount) {
        // Places the small blast half a unit above the current bullet position reported by
        // wuyaoAttacker.
        SpawnLocalFx(wuyaoAttacker.GetCurBulletPos() + Vector3.up * 0.5f, fx_boomsmall);
    }

    public void AttackB() {
        if (!isStartAttack) {
            isStartAttack = true;
            SetBossState(ControlAnimState.Boss_AttackB);
            bulletPos = new Vector3(targetTrans.position.x, myTransform.position.y, myTransform.position.z);
            wuyaoAttacker.DeployBulletB(bulletPos, direction);
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_attack1);
            SpawnFx(bulletPos + Vector3.up, fx_skullBig);
            curAnimController.AttackB();
            
            // Complete Events
            curAnimController.AnimComplete(TurnToIdle);
            // The big blast is scheduled through C_Invoke with 0.5 s, rather than on animation
            // completion as attack A's small blast is.
            C_Invoke(SpawnBigBoom, 0.5f);
        }
    }

    void SpawnBigBoom() {
        SpawnLocalFx(wuyaoAttacker.GetCurBulletPos() + Vector3.up * 0.5f, fx_boombig);
    }

    void TurnToIdle(Spine.AnimationState state, int trackIndex, int loopCount) {
        isStartAttack = false;
        SetBossState(ControlAnimState.Boss_Idle);
        animationController.Idle();
    }

    public ControlAnimState GetAnimState() {
        return animState;
    }

    /// <summary>
    /// Entry shows the idle animation and plays the entry sound.
    /// </summary>
    public override void Ruchang() {
        Idle();
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_in);
    }
}
