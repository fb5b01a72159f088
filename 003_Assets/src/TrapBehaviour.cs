/*
 * Moves one trap Transform each time its owner calls myUpdate, choosing a movement by the trap's
 * type. Each patrol adds speed times deltaTime to totalMoveDistance until its absolute value
 * reaches distance, then resets the total and negates moveSpeed, so the trap shuttles back and
 * forth; the ball instead stops for good. Every routine skips movement while catched is set, and
 * all but the spider also wait until the trap's world x drops to a threshold. moveSpeed,
 * totalMoveDistance and currentMoveDistance carry the motion from one frame to the next.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using PathologicalGames;
public class TrapBehaviour
{
    public enum TrapType
    {
        Vampire = 0,
        Coffin = 1,
        Throns = 2,
        Spider = 3,
        Mirror = 4,
        FlyDeath = 5,
        Fat = 6,
        Shirum = 7,
        Default = 8,
        Youling=9,
        Jack=10,
        Ball = 11
    };
    private Transform trap;
    private TrapType type;
    private float distance;
    private float rotationAngle;
    private float moveSpeed;
    private int moveAxis;
    private float currentMoveDistance;
    private float totalMoveDistance;
    private bool catched;
    private Transform parentTransform;
    private SpawnPool spawnPool;
    private List<Transform> WayObjs = new List<Transform>();
    private Hashtable args = new Hashtable();
    /// <summary>
    /// Only the Z rotation is taken from rotationAngle, and both distance counters start at zero so
    /// the first leg runs the full distance from the starting spot. The spawn pool is read from the
    /// GameManager singleton, so that singleton must exist before a trap is built.
    /// </summary>
    public TrapBehaviour(Transform _trap,TrapType _type, float _distance,float _moveSpeed,float _rotationAngle,int _moveAxis,Transform _parent)
    {
        trap = _trap;
        type = _type;
        distance = _distance;
        moveSpeed = _moveSpeed;
        rotationAngle = _rotationAngle;
        moveAxis = _moveAxis;
        totalMoveDistance = 0;
        currentMoveDistance = 0;      
        trap.rotation = Quaternion.Euler(0, 0, rotationAngle);
        parentTransform = _parent;
        spawnPool = MarsSingelton<GameManager>.Instance.spawnPool;
    }
    public void myUpdate()
    {
        Patrol();
	}

    private void Patrol()
    {
        // Vampire, FlyDeath, Fat, Shirum, Youling and Jack share the horizontal patrol; Mirror,
        // Throns and Default fall through without moving.
        switch (type)
        {
            case TrapType.Vampire:
                HorizontalPatrol();
                break;
            case TrapType.Coffin:
                VerticalPatrol();
                break;            
            case TrapType.Spider:               
                SpiderPatrol();
                break;
            case TrapType.FlyDeath:
                HorizontalPatrol();
                break;
            case TrapType.Fat:
                HorizontalPatrol();
                break;
            case TrapType.Shirum:
                HorizontalPatrol();
                break;
            case TrapType.Youling:
                HorizontalPatrol();
                break;
            case TrapType.Jack:
                HorizontalPatrol();
                break;
            case TrapType.Mirror:
                break;
            case TrapType.Ball:
                BallPatrol();
                break;
        }
    }
    //蜘蛛陷阱移动
    private void SpiderPatrol()
    {
        if (!catched)
        {
            // Speed is negated when the step is taken, so a positive moveSpeed first moves the
            // trap down and the total grows negative, hence Mathf.Abs. Example: distance 2 and
            // moveSpeed 1 at 0.02 s frames take about 100 frames before the trap turns.
            if (Mathf.Abs(totalMoveDistance) < distance)
            {
                currentMoveDistance = -moveSpeed * Time.deltaTime;          
                totalMoveDistance += currentMoveDistance;
            }
            else
            {
                // On the turning frame currentMoveDistance keeps its last value, so the trap still
                // takes one more step the old way; the reversed speed applies from the next frame.
                totalMoveDistance = 0;
                // Flips the trap half a turn about Y so it faces the way it now moves.
                trap.Rotate(0, 180, 0);
                moveSpeed = -moveSpeed;
            }
            trap.localPosition += new Vector3(0, currentMoveDistance, 0);
        }
    }
    //横向移动
    private void HorizontalPatrol()
    {
        // Nothing moves until the trap's world x is at or below 17.5, so it waits while further
        // right.
        if (trap.position.x <= 17.5f && !catched)
        {
            if (Mathf.Abs(totalMoveDistance) < distance)
            {
                currentMoveDistance = moveSpeed * Time.deltaTime;
                totalMoveDistance += currentMoveDistance;
            }
            else
            {
                totalMoveDistance = 0;
                moveSpeed = -moveSpeed;
                trap.Rotate(0, 180, 0);
            }
            // The step is subtracted from x, so a positive moveSpeed walks the trap left.
            trap.localPosition += new Vector3(-currentMoveDistance, 0, 0);

        }
    }
    //纵向移动
    private void VerticalPatrol()
    {
        // Same back-and-forth as the horizontal patrol but along local y with no turn, gated at
        // world x 12.
        if (trap.position.x <= 12f && !catched)
        {
            if (Mathf.Abs(totalMoveDistance) < distance)
            {
                currentMoveDistance = moveSpeed * Time.deltaTime;
                totalMoveDistance += currentMoveDistance;
            }
            else
            {
                totalMoveDistance = 0;
                moveSpeed = -moveSpeed;
            }
            trap.localPosition += new Vector3(0, currentMoveDistance, 0);
        }
        else
        {
        }
    }
    //球陷阱运动
    private void BallPatrol()
    {
        if (trap.position.x <= 12f && !catched)
        {
            if (Mathf.Abs(totalMoveDistance) < distance)
            {
                currentMoveDistance = moveSpeed * Time.deltaTime;
                totalMoveDistance += currentMoveDistance;
            }
            else
            {
                // Once the total reaches distance it is never reset, so this branch repeats every
                // frame and the ball stays where it stopped; zeroing moveSpeed keeps any later
                // step at zero as well.
                currentMoveDistance = 0;
                moveSpeed = 0;
            }
            trap.localPosition += new Vector3(0, currentMoveDistance, 0);
        }
    }
}
