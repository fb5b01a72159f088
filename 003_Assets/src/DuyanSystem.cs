/*
 * Runs the boss through a small state machine. AttackL, AttackM and PreAttackMagic each go through
 * StartAttack, which sets isStartAttack and a state, then plays a one-shot clip and a sound.
 * Handlers registered with animationController.AnimComplete run when the clip finishes. The damage
 * handlers first check that animState still matches, then call BackToIdle to clear the flag. Dead
 * runs its side effects once, and from then on SetBossState ignores every request.
 */
using UnityEngine;

/// <summary>
/// Boss controller for Duyan: a melee blow (AttackM), a thrown bullet (AttackL) and a ground quake
/// wound up by PreAttackMagic; animState gates which actions may run and Boss_Dead is terminal.
/// Each blow lands as its clip ends, so every attack needs its clip to complete.
/// </summary>
public class DuyanSystem : BossSystem {
    /// <summary>
    /// Init resets to Boss_Default, which no other method sets.
    /// </summary>
    public enum controlAnimState {
        Boss_Default,
        Boss_Idle,
        Boss_AttackL,
        Boss_AttackM,
        Boss_Magic,
        Boss_Run,
        Boss_Dead
    }
    public string animAttackL;
    public string animAttackM;
    public string animPreMagic;
    public string animMagic;
    public string animDead;

    controlAnimState animState;

    AudioClip sound_opendoor;

    /// <summary>
    /// While this is true, Idle, Run and StartAttack all refuse, so an attack cannot be cut short
    /// or stacked.
    /// </summary>
    bool isStartAttack = false;

    void OnEnable() {
        // A reactivated boss starts again in Boss_Default with no attack pending and its clips
        // loaded.
        Init();
    }

    public override void Init() {
        base.Init();
        animState = controlAnimState.Boss_Default;
        isStartAttack = false;
        // Boss data follows the order of the boss maps (Duyan, Wuyao, Degula), Wuyao being 1.
        InitBossInfo(0);
        // Each sound is loaded only while null, so later enables reuse the clips already held.
        if (sound_death == null) {
            sound_death = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/DeathDuyan");
        }
        if (sound_in == null) {
            sound_in = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Duyan_In");
        }
        if (sound_attack0 == null) {
            sound_attack0 = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Duyan_Attack_0");
        }
        if (sound_attack1 == null) {
            sound_attack1 = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxBoss/Boss_Duyan_Attack_1");
        }
        if (sound_opendoor == null) {
            sound_opendoor = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCommon/OpenDoor_Duyan");
        }
    }

    public void SetBossState(controlAnimState _state) {
        // After death every request is dropped, so late clip callbacks calling BackToIdle or Idle
        // cannot leave Boss_Dead.
        if (animState != controlAnimState.Boss_Dead) {
            animState = _state;
        }
    }

    public controlAnimState GetAnimState() {
        return animState;
    }

    public float GetFrameDistance() {
        // Only running moves the boss; while attacking or idle this returns 0 whatever the motor
        // holds.
        if (animState == controlAnimState.Boss_Run) {
            return motor.GetFrameDistance();
        }
        return 0;
    }

    public override void Idle() {
        if (animState != controlAnimState.Boss_Idle && !isStartAttack) {
            SetBossState(controlAnimState.Boss_Idle);
            animationController.Idle();
        }
    }

    public override void Run(Vector3 _direction) {
        // Run requests during an attack are dropped outright, direction included.
        if (isStartAttack || animState == controlAnimState.Boss_Dead) {
            return;
        }

        if (animState != controlAnimState.Boss_Run) {
            // The run clip starts only on entering Run; repeated calls just steer and move.
            SetBossState(controlAnimState.Boss_Run);
            animationController.Run();
        }

        SetDirection(_direction);
        motor.InputMove(_direction);
    }

    public override void Dead() {
        // The guard runs the death effects once, even if Dead is called again.
        if (animState != controlAnimState.Boss_Dead) {
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_death);

            // The state is set before the rest so that pending HitM or HitMagic handlers see
            // Boss_Dead and deal no damage.
            SetBossState(controlAnimState.Boss_Dead);

            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_opendoor);
            if (!ReferenceEquals(MarsSingelton<GameInfo>.Instance.OnOpenDoor, null)) {
                MarsSingelton<GameInfo>.Instance.OnOpenDoor();
            }

            DeathAward();

            MarsSingelton<GameInfo>.Instance.RemoveBoss(myTransform);
            MarsSingelton<GameManager>.Instance.ChargeBossPackage();
            // Kill ids 201-203: Wuyao has 201, Duyan takes 202.
            MarsSingelton<GameRecord>.Instance.KillOneBoss(202);
            animationController.SetAnim(animDead, false);
            EndAI();
        }
    }

    /// <summary>
    /// Throws the boss bullet from the attack point at once.
    /// </summary>
    public void AttackL() {
        if (StartAttack(controlAnimState.Boss_AttackL, animAttackL, sound_attack1)) {
            // The bullet leaves as the attack starts; the clip's end only returns the boss to
            // idle.
            attacker.DepolerBullet(targetTrans);
            animationController.AnimComplete(TurnToIdle);
        }
    }

    public void AttackM() {
        if (StartAttack(controlAnimState.Boss_AttackM, animAttackM, sound_attack0)) {
            // The blow lands at the clip's end, and only if the boss is still in Boss_AttackM.
            animationController.AnimComplete(HitM);
        }
    }

    public void PreAttackMagic() {
        if (StartAttack(controlAnimState.Boss_Magic, animPreMagic, sound_attack1)) {
            // The magic takes two clips: when the wind-up ends, AttackMagic plays the quake clip
            // and then registers HitMagic.
            animationController.AnimComplete(AttackMagic);
        }
    }

    bool StartAttack(controlAnimState _state, string _anim, AudioClip _sound) {
        // Returning false tells callers to register no completion handler, so a refused attack
        // leaves nothing pending.
        if (isStartAttack || animState == controlAnimState.Boss_Dead) {
            return false;
        }
        isStartAttack = true;
        // The state is set before the clip plays, because the completion handlers read it.
        SetBossState(_state);
        animationController.SetAnim(_anim, false);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(_sound);
        return true;
    }

    void HitM(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (animState == controlAnimState.Boss_AttackM) {
            attacker.StartDemage();
            attacker.DoDemage();
            BackToIdle();
        }
    }

    void AttackMagic(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (animState == controlAnimState.Boss_Magic) {
            animationController.SetAnim(animMagic, false);
            animationController.AnimComplete(HitMagic);
        }
    }

    /// <summary>
    /// The quake hurts the player only while standing on the ground.
    /// </summary>
    void HitMagic(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (animState == controlAnimState.Boss_Magic) {
            attacker.StartDemage();
            attacker.DoDemageOnGround();
            BackToIdle();
        }
    }

    /// <summary>
    /// Adapts the Spine completion signature to BackToIdle, without the state check the damage
    /// handlers make.
    /// </summary>
    void TurnToIdle(Spine.AnimationState state, int trackIndex, int loopCount) {
        BackToIdle();
    }

    /// <summary>
    /// The only place that clears isStartAttack; a dead boss keeps its death clip.
    /// </summary>
    void BackToIdle() {
        if (animState != controlAnimState.Boss_Dead) {
            isStartAttack = false;
            SetBossState(controlAnimState.Boss_Idle);
            animationController.Idle();
        }
    }

    public override void Ruchang() {
        // Entering the arena puts the boss at idle and plays its entrance sound.
        Idle();
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_in);
    }
}
