/*
 * Item data asset that InventoryManager matches by itemName. UseItem applies a health or heart
 * change to the Player-tagged HealthManager and says whether it applied.
 */
using UnityEngine;

[CreateAssetMenu]
public class ItemSO : ScriptableObject
{
    public string itemName;

    public enum StatToChange
    {
        none,
        health,
        hearts
    }

    public StatToChange statToChange;
    public int amountToChangeStat;

    public bool UseItem()
    {
        // Needs a GameObject tagged "Player" with HealthManager.
        HealthManager healthManager = GameObject.FindWithTag("Player").GetComponent<HealthManager>();

        if (statToChange == StatToChange.health)
        {
            // Allowed only below max; a large heal can pass numOfHearts, and HealthManager clamps
            // it on its next Update.
            if (healthManager.health < healthManager.numOfHearts)
            {
                healthManager.ChangeHealth(amountToChangeStat);
                return true;
            }
            else
            {
                Debug.Log("La salud ya está al máximo.");
                return false;
            }
        }
        else if (statToChange == StatToChange.hearts)
        {
            // Allowed only while fewer hearts than heart images are shown.
            if (healthManager.numOfHearts < healthManager.hearts.Length)
            {
                healthManager.ChangeHearts(amountToChangeStat);
                return true;
            }
            else
            {
                Debug.Log("Ya tienes el número máximo de corazones.");
                return false;
            }
        }
        
        // Items set to none have no effect and always report false.
        return false;
    }
}
