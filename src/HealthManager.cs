/*
 * Keeps the player's health and heart count, draws them on heart images each frame and calls Dies
 * at zero. ChangeHealth and ChangeHearts save both values to PersistenceScript, and Start loads
 * them back, so they carry over between scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthManager : MonoBehaviour
{
    public int health;
    public int numOfHearts;
    public Image[] hearts;
    public Sprite fullHeart;
    public Sprite emptyHeart;
    public GameObject player;
    private CharacterMovement characterMovement;

    private void Start()
    {
        characterMovement = player.GetComponent<CharacterMovement>();
        LoadHealthFromPersistence();
    }

    private void Update()
    {
        // Clamps here, not in ChangeHealth, so a heal past the max lasts until the next frame.
        if (health > numOfHearts)
        {
          health = numOfHearts;
        }

        if (numOfHearts > hearts.Length)
        {
            numOfHearts = hearts.Length;
        }

        // Example: health 2, numOfHearts 3, five images: 0 and 1 full, 2 empty, 3 and 4 hidden.
        for (int i = 0; i < hearts.Length; i++)
        {
            if (i < health)
            {
                hearts[i].sprite = fullHeart;
            }
            else
            {
                hearts[i].sprite = emptyHeart;
            }

            if (i < numOfHearts)
            {
                hearts[i].enabled = true;
            }
            else
            {
                hearts[i].enabled = false;
            }
        }

        // Fires every frame while health is 0; Dies ignores the calls after the first.
        if(health == 0)
        {
            characterMovement.Dies();
        }
    }

    public void ChangeHealth(int amount)
    {
        health += amount;
        SaveHealthToPersistence();
    }

    public void ChangeHearts(int amount)
    {
        numOfHearts += amount;
        SaveHealthToPersistence();
    }

    private void SaveHealthToPersistence()
    {
        if (PersistenceScript.instance != null)
        {
            PersistenceScript.instance.SavePlayerState(health, numOfHearts);
        }
    }

    private void LoadHealthFromPersistence()
    {
        // A saved health of 0 or less counts as nothing saved, and the inspector values are kept.
        if (PersistenceScript.instance != null && PersistenceScript.instance.healthSaved > 0)
        {
            health = PersistenceScript.instance.healthSaved;
            numOfHearts = PersistenceScript.instance.numOfHeartsSaved;
        }
    }
}
