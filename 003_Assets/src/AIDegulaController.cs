/*
 * Runs a boss's AI each physics step, once its DegulaSystem allows control, by switching between a
 * fight state and a rest state. In fight, the boss runs along x toward the target until it is
 * within attackDistance. Then, once its animation reports idle, it fires the attack chosen by
 * attackType and switches to rest. In rest, two countdowns pick when to fight again and with which
 * attack, while the boss alternates between idling for a random time and patrolling between
 * leftXValue and rightXValue. OnEnable resets all state and expects bossSystem to be a
 * DegulaSystem.
 */
using UnityEngine;

public class AIDegulaController : MarsBehaviour
{
    public enum AIState
    {
        AI_Fight,
        AI_Rest,
        AI_Default
    }

    public AIState aiState;
    public BossSystem bossSystem;
    public float maxMoveDistance;
    public int minRestTime;
    public int maxRestTime;

    public float attackInterval;
    public float magicInterval;
    
    public float attackDistance;
    public float magicDistance;

    private Transform myTransform;
    private Transform targetTransform;
    private CharacterSystem targetSystem;

    private DegulaSystem degulaSystem;

    private float currentMoveDistance;
    private float currentRestTime;
    private float currentDistance;
    private float currentFightTime;
    private float currentMagicTime;
    private float lastPosX;

    private Vector3 currentDirection;
    private bool isBegin;

    public float leftXValue;
    public float rightXValue;

    private int attackType;

    // Use this for initialization
    void OnEnable ()
    {
        degulaSystem = bossSystem as DegulaSystem;
        myTransform = transform;
        targetTransform = degulaSystem.targetTrans;
        targetSystem = degulaSystem.targetSystem;
        
        aiState = AIState.AI_Default;
        currentRestTime = 0;
        currentFightTime = 0;
        // The magic countdown starts full, so attack type 1 waits a whole magicInterval. The fight
        // countdown starts at zero, so the first rest step already sends the boss back to fight.
        currentMagicTime = magicInterval;
        // These assignments overwrite any values set in the Inspector on every enable.
        rightXValue = 0;
        leftXValue = -10;
        attackType = 0;
        isBegin = false;
    }

    void FixedUpdate()
    {
        if (!degulaSystem.canControl)
            return;

        // The first controllable step enters fight directly, because the default state does
        // nothing.
        if (isBegin == false)
        {
            BeginFight();
            isBegin = true;
        }

        HandleDegulaState();
    }

    void HandleDegulaState()
    {
        switch (aiState)
        {
            case AIState.AI_Default:
                break;
            case AIState.AI_Rest:
                HandleRest();
                break;
            case AIState.AI_Fight:
                HandleFight();
                break;
        }
    }

    void HandleFight()
    {
        currentDistance = Mathf.Abs(myTransform.position.x - targetTransform.position.x);
        currentDirection = GetFightDirection();

        if (currentDistance > attackDistance)
        {
            // if too far, then run
            degulaSystem.Run(currentDirection);
        }
        else
        {
            // idle and change direction
            degulaSystem.Idle();
            degulaSystem.SetDirection(currentDirection);
        }
        
        // only do the attack when boss is idle
        if (degulaSystem.GetAnimState() == DegulaSystem.ControlAnimState.Boss_Idle)
        {
            // attackType is set by whichever countdown last expired in HandleRest: 0 for the fight
            // timer, 1 for the magic timer.
            switch (attackType)
            {
                case 0:
                    degulaSystem.AttackA();
                    break;
                case 1:
                    degulaSystem.AttackB();
                    break;
            }

            BeginRest();        // begin rest status
        }
    }

    void HandleRest()
    {
        currentFightTime -= Time.deltaTime;
        currentMagicTime -= Time.deltaTime;

        // If both timers expire in the same step, this branch refills currentFightTime, so the
        // check below fails and attack type 1 is kept.
        if (currentMagicTime <= 0)
        {
            currentMagicTime = magicInterval;
            currentFightTime = attackInterval;

            BeginFight();
            attackType = 1;
        }

        if (currentFightTime <= 0)
        {
            currentFightTime = attackInterval;
            BeginFight();
            attackType = 0;
        }

        // BeginFight only changes the state, so the rest of this step still idles or patrols.
        // While the rest timer is non-negative, the boss idles and the patrol odometer is reset.
        if (currentRestTime >= 0)
        {
            currentRestTime -= Time.deltaTime;
            degulaSystem.Idle();
            currentMoveDistance = 0;
            lastPosX = myTransform.localPosition.x;
        }
        else
        {
            if (currentMoveDistance <= maxMoveDistance)
            {
                currentMoveDistance += Mathf.Abs(myTransform.localPosition.x - lastPosX);
                lastPosX = myTransform.localPosition.x;
                // The boss turns only when it is past a bound and still heading outward. The exact
                // comparison works because the direction is only ever a unit vector along x.
                if (myTransform.localPosition.x > rightXValue && currentDirection.x == 1)
                {
                    currentDirection = Vector3.left;
                }
                else if (myTransform.localPosition.x < leftXValue && currentDirection.x == -1)
                {
                    currentDirection = Vector3.right;
                }
                
                degulaSystem.Run(currentDirection);
            }
            else
            {
                // Random.Range with ints excludes the maximum. For example, 2 and 5 give 2, 3 or 4
                // seconds of idling.
                currentRestTime = Random.Range(minRestTime, maxRestTime);
            }
        }
    }

    void BeginFight()
    {
        aiState = AIState.AI_Fight;
    }

    void BeginRest()
    {
        // Reversing the direction makes the patrol start away from the target that was just faced.
        currentDirection = -currentDirection;
        lastPosX = myTransform.localPosition.x;
        aiState = AIState.AI_Rest;
    }

    Vector3 GetFightDirection()
    {
        // When both x positions are equal, the method falls through and returns right.
        if (myTransform.position.x > targetTransform.position.x)
        {
            return Vector3.left;
        }

        return Vector3.right;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackDistance);
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, magicDistance);
    }
}
