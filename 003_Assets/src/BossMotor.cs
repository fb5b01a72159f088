/*
 * Moves the boss from a per-frame input vector. InputMove stores the vector, and Update adds speed
 * × input × deltaTime to the local position and then clears it, so callers must supply input every
 * frame to keep moving.
 */
using UnityEngine;

/// <summary>
/// Bosses motor.
/// </summary>
public class BossMotor : MarsBehaviour
{
    public float speed = 2;
    
    private Transform myTransform;

    private Vector3 InputMovement;

    private Vector3 frameMovement;

    // Use this for initialization
    void OnEnable()
    {
        InputMovement = Vector3.zero;
        myTransform = transform;
    }
	
	// Update is called once per frame
	void Update () {

        frameMovement = speed * InputMovement * Time.deltaTime;

        myTransform.localPosition += frameMovement;

        InputMovement = Vector3.zero;
	}
    
    /// <summary>
    /// Absolute size of the last frame's x step.
    /// </summary>
    public float GetFrameDistance()
    {
        if (frameMovement.x < 0) 
        {
            return -frameMovement.x;
        }

        return frameMovement.x;
    }

    internal void InputMove(Vector3 _movement)
    {
        InputMovement = _movement;
    }
}
