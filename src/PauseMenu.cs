using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    private AudioManagerScript audioManager;

    public bool gameIsPaused;

    public PlayerInputs playerInputs;
    public GameObject pauseMenuUi; 

    private CharacterMovement characterMovement;
    public GameObject player;

    public GameObject optionsMenuUi;

    private void Awake()
    {
        // Se define el modo del playerInputs, para poder obtener los botones
        playerInputs = new PlayerInputs();

        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManagerScript>();
    
        characterMovement = player.GetComponent<CharacterMovement>();
    }

    void OnEnable()
    {
        playerInputs.Enable();
    }

    void OnDisable()
    {
        playerInputs.Disable();
    }

    void Update()
    {
        // Revisa si se ha estado tocando el botón para la pausa
        if (playerInputs.PlayerActions.Pause.triggered)
        {
            // Si el juego esta parado, se reanuda, si no, se para
            if (gameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }
    // Se reanuda el juego, se oculta el menú y los objetos se vuelven a mover.
    // Vuelven a arrancar los timepos, y cambia la música
    public void Resume()
    {
        pauseMenuUi.SetActive(false);
        optionsMenuUi.SetActive(false);
        Time.timeScale = 1f;
        gameIsPaused = false;
        audioManager.PlaySFX(audioManager.unpause);
        audioManager.BackMusic(false);
        characterMovement.playerInputs.Enable();
    }
    // Se para el juego y se muestra la ui del menú. Se modifican los booleanos,
    // se activan y desactivan los playerInputs, y se para la música
    public void Pause()
    {
        pauseMenuUi.SetActive(true);
        Time.timeScale = 0f;
        gameIsPaused = true;
        audioManager.PlaySFX(audioManager.pause);
        audioManager.BackMusic(true);
        characterMovement.playerInputs.Disable();
    }

    // Abre la pantalla de Options
    public void Options()
    {
        pauseMenuUi.SetActive(false); // Oculta el menú de pausa
        optionsMenuUi.SetActive(true); // Muestra el menú de opciones
    }

    // Vuelve al menú principal
    public void Quit()
    {
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1f;
    }
}
