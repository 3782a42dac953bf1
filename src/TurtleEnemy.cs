/*
 * Patrols a turtle back and forth along world X or Z with its Rigidbody, like EnemyMovement but
 * with no pauses and no Animator updates. Legs alternate forever, each lasting moveDuration
 * seconds and turning the transform to face the travel direction.
 */
using UnityEngine;
using System.Collections;

public class TurtleEnemy : MonoBehaviour
{
    /// <summary>
    /// Units per second; for the default 3 s leg that is about 4.5 units each way.
    /// </summary>
    public float moveSpeed = 1.5f;
    public float moveDuration = 3f;
    public bool xAxis = true;

    private Rigidbody rb;
    private Animator animator;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        StartCoroutine(MoveEnemy());
    }

    IEnumerator MoveEnemy()
    {
        while (true)
        {
            yield return StartCoroutine(MoveInDirection(true));
            // The next leg starts on the frame the previous one ends, so the turtle turns around
            // immediately.
            yield return StartCoroutine(MoveInDirection(false));
        }
    }

    /// <summary>
    /// True heads toward negative X or Z (yaw 270° or 180°); false heads toward positive (yaw 90°
    /// or 0°).
    /// </summary>
    IEnumerator MoveInDirection(bool direction)
    {
        float elapsedTime = 0f;
        
        // Elapsed time is summed from deltaTime, so the final frame can overshoot moveDuration by
        // one frame's step.
        while (elapsedTime < moveDuration)
        {
            Vector3 velocity;

            // Calculate velocity and rotation based on the direction and xAxis
            if (direction)
            {
               
                if (xAxis)
                {
                    velocity = new Vector3(-moveSpeed, 0, 0);
                    transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
                }
                else
                {
                    velocity = new Vector3(0, 0, -moveSpeed);
                    transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                    
                }
            }
            else
            {
                
                if (xAxis)
                {
                    velocity = new Vector3(moveSpeed, 0, 0);
                    transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
                    
                }
                else
                {
                    velocity = new Vector3(0, 0, moveSpeed);
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    
                }
            }

            // Move the object using Rigidbody.MovePosition
            rb.MovePosition(rb.position + velocity * Time.deltaTime);

            // Track time elapsed for movement duration
            elapsedTime += Time.deltaTime;

            yield return null; // Wait until next frame
        }
    }
}
