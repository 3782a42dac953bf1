using UnityEngine;

public class OptionsScript : MonoBehaviour
{
    public GameObject pauseMenuUi;
    public GameObject optionsMenuUi;

    public void Back()
    {
        pauseMenuUi.SetActive(true); // Muestra el menú de pausa
        optionsMenuUi.SetActive(false); // Oculta el menú de opciones
    }
}
