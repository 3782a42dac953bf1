/*
 * Marks a spot where the player can swap the movement axis. While the player stands in the
 * trigger, pushing the stick up flips CharacterMovement.xAxis, which the movement and camera
 * scripts read. Two mesh labels show which axis is active, only while the player is inside. A
 * separate PlayerInputs instance is read here, apart from the player's own.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class TriggerImageDisplay : MonoBehaviour
{
    public GameObject player;
    private PlayerInputs playerInputs;
    public GameObject message1, message2;
    private CharacterMovement characterMovement;
    private bool isInTrigger;
    private MeshRenderer message1Renderer, message2Renderer;
    private bool canSwitch = true;

    private void Start()
    {
        characterMovement = player.GetComponent<CharacterMovement>();
        playerInputs = new PlayerInputs();
        playerInputs.Enable();
        message1Renderer = message1.GetComponent<MeshRenderer>();
        message2Renderer = message2.GetComponent<MeshRenderer>();
        message1Renderer.enabled = false;
        message2Renderer.enabled = false;
    }

    private void Update()
    {
        // Up input is only read inside the trigger, so pushing up elsewhere never changes the
        // axis.
        if (isInTrigger)
        {
            Vector2 moveInput = playerInputs.PlayerActions.Move.ReadValue<Vector2>();

            // The gap between 0.7 and 0.3 means one push flips the axis once: canSwitch stays
            // false until the stick drops to 0.3 or below. For example, holding up at 0.9 flips on
            // the first frame only.
            if (moveInput.y > 0.7f && canSwitch)
            {
                characterMovement.xAxis = !characterMovement.xAxis;
                
                if (characterMovement.xAxis)
                {
                    message1Renderer.enabled = true;
                    message2Renderer.enabled = false;
                }
                else
                {
                    message1Renderer.enabled = false;
                    message2Renderer.enabled = true;
                }

                canSwitch = false;
            }
            else if (moveInput.y <= 0.3f)
            {
                canSwitch = true;
            }
        }
    }

    private void OnDestroy()
    {
        playerInputs.Disable();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInTrigger = true;
            // On entry the label matching the current axis is shown; the other stays hidden from
            // Start or the last exit.
            if (characterMovement.xAxis)
            {
                message1Renderer.enabled = true;
            }
             else
            {
                message2Renderer.enabled = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Both labels hide on exit whichever axis is active.
            message1Renderer.enabled = false;
            message2Renderer.enabled = false;
            isInTrigger = false;
        }
    }
}
