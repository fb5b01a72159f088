/// <summary>
/// The hero's states: parkour ones first, then the Fight_ ones.
/// </summary>
public enum ControlCharacterState
{
    Default,
    Idle,
    Run,
    Jump,
    DoubleJump,
    FallDown,
    Dead,
    DeadFly,
    FlyAfterDead,
    Fly,
    Partner_Attack,
    Fight_Idle,
    Fight_Run,
    Fight_Jump,
    Fight_DoubleJump,
    Fight_Grounded,
    Fight_Shoot,
    Fight_Hurt,
    Fight_Dead
}
