/*
 * When this trigger meets a collider tagged "Finish", it disables input on the pause menu and on
 * the player's movement, then shows the victory object.
 */
using UnityEngine;

public class WinningScript : MonoBehaviour
{
    public bool mission1 ;
    public bool mission2 ;
    public bool mission3 ;
    public bool mission3hasStarted ;
    public bool mushroom ;
    public bool doubleJumpDone ;
    public GameObject player;
    public GameObject pause;
    public GameObject victory;
    private CharacterMovement characterMovement;
    private PauseMenu pauseMenu;
    public float enemies = 3;
    // Start is called before the first frame update
    void Start()
    {
        characterMovement = player.GetComponent<CharacterMovement>();
        pauseMenu = pause.GetComponent<PauseMenu>();
    }
    /// <summary>
    /// Uses the components cached in Start; colliders with any other tag are ignored.
    /// </summary>
    void OnTriggerEnter(Collider other){
        if (other.CompareTag ("Finish")){
            pauseMenu.playerInputs.Disable();
            characterMovement.playerInputs.Disable();
            victory.SetActive(true);
            
        }
        
    }
   
}
