/*
 * Keeps an enemy on the ground each time myFixedUpdate is called. It casts a 3D ray straight down
 * from castDistance above the enemy, shifted by castOffset on x, and reports the result to the
 * EnemySystem's motor. The tracked ground height moves toward the hit at adjustSpeed per second.
 * The enemy's y is then kept no lower than the smaller of the old and new tracked heights, and is
 * set to the tracked height while grounded. myStart must run first to bind the EnemySystem and
 * seed lastHitY.
 */
using UnityEngine;

public class EnemyGrounded : MarsBehaviour
{
    public LayerMask groundMask;
    public float castRadius = 1;
    public float castDistance = 5f;
    [Tooltip("The 2D")]
    public bool use2D;
    public bool useRadius;
    public float adjustSpeed = 5;
    public float castOffset;
    public bool applyGround = true;
    public float groundOffset;
    public EnemySystem m_enemy;
    private Transform groundedStep;

    private Transform groundedLight;

    private Vector3 rayOrigin;
    private float hitY;
    private float lastHitY;
    private Transform myTransform;
    private Vector3 rayDir = new Vector3(0, -1, 0);
    public void myStart()
    {
        m_enemy = GetComponent<EnemySystem>();
        myTransform = transform;
        lastHitY = myTransform.position.y;
    }

    public void myFixedUpdate()
    {
        if (applyGround)
        {
            if (myTransform == null)
            {
                myTransform = transform;
            }

            rayOrigin = myTransform.position + new Vector3(castOffset, castDistance, 0);

            hitY = float.MinValue;
            RaycastHit hit;
            var hitGround = false;
            // The ray starts castDistance above the enemy and runs castDistance + groundOffset, so
            // it finds ground down to groundOffset below the enemy's position.
            hitGround = Physics.Raycast(rayOrigin, rayDir, out hit,
                 castDistance + groundOffset, groundMask);

            if (hitGround)
            {
                hitY = hit.point.y + groundOffset;
                if (Application.isPlaying)
                {
                    hitY = Mathf.MoveTowards(lastHitY, hitY, adjustSpeed * Time.deltaTime);
                    m_enemy.c_motor.SetIsGrounded(true, hit.transform);
                }
            }
            else
            {
                hitY = Mathf.MoveTowards(lastHitY, myTransform.position.y, adjustSpeed * Time.deltaTime);
                m_enemy.c_motor.SetIsGrounded(false, null);
            }

            var pos = myTransform.position;

            pos.y = Mathf.Clamp(pos.y, Mathf.Min(lastHitY, hitY), float.MaxValue);

            if (m_enemy.c_motor.GetIsGrounded())
            {
                // A t of 10 is clamped to 1, so this sets y to hitY, which already includes
                // groundOffset.
                pos.y = Mathf.Lerp(pos.y, hitY, 10);
            }

            myTransform.position = pos;

            lastHitY = hitY;
        }
    }
}
