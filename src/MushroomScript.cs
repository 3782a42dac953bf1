/*
 * Removes this pickup when a Player-tagged collider enters its trigger, and sets the mushroom flag
 * on the player's WinningScript that NPC3Script reads.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MushroomScript : MonoBehaviour
{
    public GameObject player;
    private WinningScript winningScript;

    void Start()
    {
        winningScript = player.GetComponent<WinningScript>();
    }

    public void OnTriggerEnter(Collider collider){
        if (collider.CompareTag("Player")){
            Destroy(gameObject);
            winningScript.mushroom = true;
        }
    }
}
