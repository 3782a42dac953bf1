/*
 * Handles the player touching an enemy body (a collider with EnemyBody). Above one health, the
 * player loses a heart, is knocked back along the active axis, has input off for a second and
 * blinks while briefly immune. At one health the hit only takes the last heart, and HealthManager
 * then sees zero and calls Dies.
 */
using System.Collections;
using UnityEngine;

public class EnemyCheck : MonoBehaviour
{
    public GameObject player;
    private HealthManager playerHealth;
    private bool isInvulnerable;
    public float pushBackForce = 6f;
    public float pushUpForce = 4f;
    public float invulnerabilityTime = 2f;
    public float blinkInterval = 0.1f;
    public GameObject mesh;
    private Rigidbody playerRB;
    private CharacterMovement characterMovement;
    private Animator animator;

    void Start()
    {
        playerHealth = player.GetComponent<HealthManager>();
        playerRB = player.GetComponent<Rigidbody>();
        characterMovement = player.GetComponent<CharacterMovement>();
        animator = player.GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider collision)
    {
        // Hits are ignored while invulnerable, so one touch or several bodies in a row cost at
        // most one heart per invulnerability window.
        if (!isInvulnerable && collision.GetComponent<EnemyBody>() && playerHealth.health > 1)
        {
            StartCoroutine(DeactivateControls());
            // Points from the enemy toward this object; the axis not in use is zeroed so the push
            // stays on the 2D track.
            Vector3 pushDirection = (transform.position - collision.transform.position).normalized;

            if(characterMovement.xAxis)
            {
                pushDirection.z = 0;
            }
            else
            {
                pushDirection.x = 0;
            }
                
            // Example: enemy directly to the left on the X track gives direction (1,0,0) and an
            // impulse of (6,4,0) with the default forces; the upward push is fixed and ignores the
            // direction's Y.
            playerRB.AddForce(new Vector3(pushDirection.x * pushBackForce, pushUpForce, pushDirection.z * pushBackForce), ForceMode.Impulse);
            playerHealth.ChangeHealth(-1);
            StartCoroutine(BecomeInvulnerable());
        }
        else if (!isInvulnerable && collision.GetComponent<EnemyBody>() && playerHealth.health == 1)
        {
            playerHealth.ChangeHealth(-1);
        }
    }

    private IEnumerator BecomeInvulnerable()
    {
        isInvulnerable = true;
        float timer = 0f;

        // Toggles the mesh every blinkInterval until about invulnerabilityTime has passed, roughly
        // 20 toggles with the defaults.
        while (timer < invulnerabilityTime)
        {
            mesh.SetActive(!mesh.activeSelf);

            yield return new WaitForSeconds(blinkInterval);
            timer += blinkInterval;
        }

        mesh.SetActive(true);
        isInvulnerable = false;
    }

    private IEnumerator DeactivateControls()
    {
        // Turns off the player's own input action set for one second, in step with the hit
        // animation bool.
        characterMovement.playerInputs.Disable();
        animator.SetBool("hasBeenHit", true);

        yield return new WaitForSeconds(1f);

        characterMovement.playerInputs.Enable();
        animator.SetBool("hasBeenHit", false);
    }
}
