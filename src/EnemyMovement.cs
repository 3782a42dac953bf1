/*
 * Patrols an enemy back and forth along the world X or Z axis with its Rigidbody, pausing between
 * legs and driving the Animator's "isMoving" flag. It can also be told to play a death animation
 * and then deactivate. Start caches the components and launches an endless patrol coroutine. Each
 * leg lasts moveDuration seconds of frame time and moves moveSpeed × deltaTime per frame, turning
 * the transform to face the way it travels.
 */
using UnityEngine;
using System.Collections;

public class EnemyMovement : MonoBehaviour
{
    public float moveSpeed = 0.5f;      // Slower speed for walking
    /// <summary>
    /// Seconds per leg; with the default speed of 0.5 a leg covers about 0.5 × 3 = 1.5 units.
    /// </summary>
    public float moveDuration = 3f;
    public float pauseDuration = 2f;
    /// <summary>
    /// True patrols along X, false along Z.
    /// </summary>
    public bool xAxis = true;
    public GameObject killingZone;
    public GameObject dangerZone;
    private Rigidbody rb;
    private Animator animator;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        // Started only after rb and animator are cached, since every frame of the patrol
        // dereferences both.
        StartCoroutine(MoveEnemy());
    }

    IEnumerator MoveEnemy()
    {
        while (true)
        {
            yield return StartCoroutine(MoveInDirection(true));
            // MoveInDirection only ever sets the flag to true, so it is cleared here or the walk
            // animation would keep playing through the pause.
            animator.SetBool("isMoving", false);
            yield return new WaitForSeconds(pauseDuration); // Pause between movements
            yield return StartCoroutine(MoveInDirection(false));
            animator.SetBool("isMoving", false);
            yield return new WaitForSeconds(pauseDuration); // Pause between movements
        }
        
    }

    /// <summary>
    /// Sets the death flag and schedules deactivation; the patrol coroutine keeps moving the body
    /// until SetActive(false) stops the object's coroutines.
    /// </summary>
    public void Dies()
    {
            animator.SetBool("hasDied", true);
            StartCoroutine(DeactivateAfterDeath());
    }

    IEnumerator DeactivateAfterDeath()
    {
        yield return new WaitForSeconds(1.2f); // Attend que l'animation de mort soit terminée
        gameObject.SetActive(false); // Désactive le GameObject
    }

    /// <summary>
    /// True moves toward negative X or Z, facing yaw 270° or 180°; false moves toward positive X or
    /// Z, facing 90° or 0°. Rotation and isMoving are reapplied every frame of the leg.
    /// </summary>
    IEnumerator MoveInDirection(bool direction)
    {
        float elapsedTime = 0f;
        
        // The leg ends on the first frame whose accumulated deltaTime reaches moveDuration, so the
        // distance stays near moveSpeed × moveDuration at any frame rate.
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

            // Set the walking animation state
            animator.SetBool("isMoving", true);

            // Move the object using Rigidbody.MovePosition
            rb.MovePosition(rb.position + velocity * Time.deltaTime);

            // Track time elapsed for movement duration
            elapsedTime += Time.deltaTime;

            yield return null; // Wait until next frame
        }
    }
}
