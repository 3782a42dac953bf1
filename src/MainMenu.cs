/*
 * Main menu buttons: start a new game, show or hide the how-to-play panel, and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject howDoesItWork;
    public GameObject author;
    public GameObject tutor;

    public void NewGame()
    {
        SceneManager.LoadScene("DemoLevel");
        // SceneManager.LoadScene finishes on a later frame, so this reset happens before the new
        // scene's HealthManager loads the saved values.
        PersistenceScript.instance.ResetPlayerState();
    }

    public void HowToPlay()
    {
        // The how-to-play panel replaces the main, author and tutor panels; ExitToMainMenu
        // reverses this.
        mainMenu.SetActive(false);
        howDoesItWork.SetActive(true);
        author.SetActive(false);
        tutor.SetActive(false);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void ExitToMainMenu()
    {
        mainMenu.SetActive(true);
        howDoesItWork.SetActive(false);
        author.SetActive(true);
        tutor.SetActive(true);
    }
}
