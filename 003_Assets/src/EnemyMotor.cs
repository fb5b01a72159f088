using UnityEngine;

/// <summary>
/// Moves the local position by the summed input for one frame, then clears it, so input must be fed
/// every frame.
/// </summary>
public class EnemyMotor : MarsBehaviour
{
    private Transform myTransform;
    public float speed = 2;

    CharacterController controller;

    private Vector3 InputMovement;    //input movement direction

    // Use this for initialization
    void Start()
    {
        InputMovement = Vector3.zero;
        myTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        myTransform.localPosition += speed * InputMovement * Time.deltaTime;
        InputMovement = Vector3.zero;
    }

    internal void InputMove(Vector3 _movement)
    {
        // Inputs within one frame add up; two calls of (1,0,0) move twice as fast.
        InputMovement += _movement;
    }
}
