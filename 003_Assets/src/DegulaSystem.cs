using UnityEngine;

/// <summary>
/// Boss controller for Degula: a close blow (AttackA) and two spells taken in turn (AttackB);
/// animState gates which actions may run and Boss_Dead is terminal.
/// </summary>
public class DegulaSystem : BossSystem {
    public enum ControlAnimState {
        Boss_Default,
        Boss_Idle,
        Boss_AttackA,
        Boss_AttackB,
        Boss_Run,
        Boss_Dead
    }
    public DegulaAttack degulaAttacker;

    ControlAnimState animState;
    DegulaAnimation curAnimController;

    AudioClip sound_opendoor;

    bool isStartAttack = false;

    // AttackB alternates its spells, the small bullets first.
    bool isMagicB = false;

    void OnEnable() {
        Init();
    }

    public override void Init() {
        base.Init();
        curAnimController = animationController as DegulaAnimation;
        animState = ControlAnimState.Boss_Default;
        isStartAttack = false;
        isMagicB = false;
        // Boss data follows the order of the boss maps (Duyan, Wuyao, Degula), Wuyao being 1.
        InitBossInfo(2);
        if (sound_death == null) {
            sound_death = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/DeathDegula");
        }
        if (sound_in == null) {
            sound_in = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Degula_In");
        }
        if (sound_attack0 == null) {
            sound_attack0 = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Degula_Attack_0");
        }
        if (sound_attack1 == null) {
            sound_attack1 = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Degula_Attack_1");
        }
        if (sound_opendoor == null) {
            sound_opendoor = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCommon/OpenDoor_Degula");
        }
    }

    public void SetBossState(ControlAnimState _state) {
        if (animState != ControlAnimState.Boss_Dead) {
            animState = _state;
        }
    }

    public ControlAnimState GetAnimState() {
        return animState;
    }

    public override void Idle() {
        if (animState != ControlAnimState.Boss_Idle && !isStartAttack) {
            SetBossState(ControlAnimState.Boss_Idle);
            animationController.Idle();
        }
    }

    public override void Run(Vector3 _direction) {
        if (isStartAttack || animState == ControlAnimState.Boss_Dead) {
            return;
        }

        if (animState != ControlAnimState.Boss_Run) {
            SetBossState(ControlAnimState.Boss_Run);
            animationController.Run();
        }

        SetDirection(_direction);
        motor.InputMove(_direction);
    }

    public override void Dead() {
        if (animState != ControlAnimState.Boss_Dead) {
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_death);

            SetBossState(ControlAnimState.Boss_Dead);

            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_opendoor);
            if (!ReferenceEquals(MarsSingelton<GameInfo>.Instance.OnOpenDoor, null)) {
                MarsSingelton<GameInfo>.Instance.OnOpenDoor();
            }

            DeathAward();

            MarsSingelton<GameInfo>.Instance.RemoveBoss(myTransform);
            MarsSingelton<GameManager>.Instance.ChargeBossPackage();
            // Kill ids 201-203: Wuyao has 201, Degula takes 203.
            MarsSingelton<GameRecord>.Instance.KillOneBoss(203);
            curAnimController.Dead();
            EndAI();
        }
    }

    /// <summary>
    /// The blow lands animAttackA.demageTime seconds into the clip and hits a player within
    /// distance_Drop.
    /// </summary>
    public void AttackA() {
        if (!isStartAttack) {
            isStartAttack = true;
            SetBossState(ControlAnimState.Boss_AttackA);
            curAnimController.AttackA();
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_attack0);
            C_Invoke(DoDropAttack, curAnimController.animAttackA.demageTime);

            curAnimController.AnimComplete(TurnToIdle);
        }
    }

    /// <summary>
    /// Spell a throws the three small bullets and ends with its clip; spell b drops the chasing
    /// bullet, and the boss holds the spell until DegulaAttack ends it after duration_b.
    /// </summary>
    public void AttackB() {
        if (!isStartAttack) {
            isStartAttack = true;
            SetBossState(ControlAnimState.Boss_AttackB);
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_attack1);
            if (!isMagicB) {
                curAnimController.AttackMagicA();
                C_Invoke(DeploySmallBullets, curAnimController.animMagic_a.demageTime);
                curAnimController.AnimComplete(TurnToIdle);
            }
            else {
                curAnimController.AttackMagicB();
                degulaAttacker.SetAttackBEnd(BackToIdle);
                C_Invoke(DeployBigBullet, curAnimController.animMagic_b.demageTime);
            }
            isMagicB = !isMagicB;
        }
    }

    void DoDropAttack() {
        if (animState != ControlAnimState.Boss_Dead) {
            degulaAttacker.DoDemageDropAttack();
        }
    }

    void DeploySmallBullets() {
        if (animState != ControlAnimState.Boss_Dead) {
            degulaAttacker.DeployBulletSmallA();
            degulaAttacker.DeployBulletSmallB();
            degulaAttacker.DeployBulletSmallC();
        }
    }

    void DeployBigBullet() {
        if (animState != ControlAnimState.Boss_Dead) {
            degulaAttacker.DeployBulletB();
        }
    }

    void TurnToIdle(Spine.AnimationState state, int trackIndex, int loopCount) {
        BackToIdle();
    }

    /// <summary>
    /// The only place that clears isStartAttack; a dead boss keeps its death clip.
    /// </summary>
    void BackToIdle() {
        if (animState != ControlAnimState.Boss_Dead) {
            isStartAttack = false;
            SetBossState(ControlAnimState.Boss_Idle);
            animationController.Idle();
        }
    }

    public override void Ruchang() {
        curAnimController.Ruchang();
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_in);
        curAnimController.AnimComplete(TurnToIdle);
    }
}
