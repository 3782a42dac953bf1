/*
 * Sets WinningScript.doubleJumpDone once the player has used the double jump while inside this
 * trigger after mission3hasStarted is set. It reads CharacterMovement.canDoubleJump each frame,
 * which is false only after a double jump in the air.
 */
using UnityEngine;

public class DoubleJumpVerificator : MonoBehaviour
{
    public GameObject player;
    private CharacterMovement characterMovement;
    private WinningScript winningScript;
    public bool isInTrigger;

    private void Start()
    {
        winningScript = player.GetComponent<WinningScript>();
        characterMovement = player.GetComponent<CharacterMovement>();
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInTrigger = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInTrigger = false;
        }
    }

    private void Update()
    {
        if(!characterMovement.canDoubleJump && winningScript.mission3hasStarted == true && isInTrigger == true)
        {
            // Only sets the flag to true; nothing here ever clears it.
            winningScript.doubleJumpDone = true;
        }
    }
}
