using UnityEngine;
using UnityEngine.SceneManagement;

public class PersistenceScript : MonoBehaviour
{
    public static PersistenceScript instance;

    public int healthSaved;
    public int numOfHeartsSaved;

    private void Awake()
    {
        // Singleton pattern para garantizar que solo exista una instancia
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject); // Evita que se destruya entre escenas
        }
        else
        {
            Destroy(gameObject); // Si ya existe una instancia, se destruye esta
        }
    }

    // Guarda la vida y corazones del jugador
    public void SavePlayerState(int health, int numOfHearts)
    {
        healthSaved = health;
        numOfHeartsSaved = numOfHearts;
    }

    // Carga los valores de vida y corazones
    public void LoadPlayerState(out int health, out int numOfHearts)
    {
        health = healthSaved;
        numOfHearts = numOfHeartsSaved;
    }

    // Reinicia el estado del jugador
    public void ResetPlayerState()
    {
        healthSaved= 3;
        numOfHeartsSaved = 3;
    }
}
