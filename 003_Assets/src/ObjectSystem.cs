using UnityEngine;

/// <summary>
/// Base of a controllable object's system (CharacterSystem): the components it fills in Awake and
/// the calls that GameManager, the motor, the ground test and the traps make on it.
/// </summary>
public abstract class ObjectSystem : MarsBehaviour
{
    [HideInInspector]
    public CharacterStatus status;

    [HideInInspector]
    public CharacterMotor motor;

    [HideInInspector]
    public SpineAnimationManager animationManager;

    [HideInInspector]
    public CharacterGround characterGrounded;

    [HideInInspector]
    public CharacterCollider characterCollider;

    [HideInInspector]
    public CharacterEffect characterEffect;

    [HideInInspector]
    public CharacterAttack characterAttack;

    [HideInInspector]
    public CharacterSound characterSound;

    public abstract void myStart();

    public abstract void myUpdate();

    public abstract void myFixedUpdate();

    public abstract void StartCharacter();

    public abstract void SetCharacterState(ControlCharacterState _state);

    /// <summary>
    /// Called by a trap that touched this object.
    /// </summary>
    public abstract void ColliderTrap(Transform _trapTrans);

    /// <summary>
    /// The facing that the motor, bullets and attacks read.
    /// </summary>
    public abstract bool GetDirection();

    /// <summary>
    /// Called by the motor when the object lands.
    /// </summary>
    public abstract void Grounded();
}
