/*
 * Runs the inventory: toggles the menu and pauses the game, puts picked-up items into ItemSlot
 * entries and uses items by name. Items are matched to ItemSO assets by itemName; KeySO items open
 * the door in currentDoor, which Door sets and clears from its trigger. Non-key items apply their
 * ItemSO effect. keys is a separate list that UpdateInventoryUI draws into the slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    public GameObject inventoryMenu, pauseMenu, player;
    private bool menuActivated;
    private PlayerInputs playerInputs;
    private CharacterMovement characterMovement;
    private PauseMenu pauseScript;
    public ItemSlot[] itemSlot;
    public ItemSO[] itemSOs;
    public Door currentDoor;
    public List<KeySO> keys = new List<KeySO>();

    private void Awake()
    {
        // Its own PlayerInputs instance, so the menu key still works while the player's and pause
        // menu's inputs are off.
        playerInputs = new PlayerInputs();
        characterMovement = player.GetComponent<CharacterMovement>();
        pauseScript = pauseMenu.GetComponent<PauseMenu>();
    }

    private void OnEnable()
    {
        playerInputs.Enable();
    }

    private void OnDisable()
    {
        playerInputs.Disable();
    }

    private void Update()
    {
        if (playerInputs.PlayerActions.Inventory.triggered && menuActivated == false)
        {
            // Opening freezes time and disables player and pause inputs; closing restores all
            // three.
            Time.timeScale = 0;
            characterMovement.playerInputs.Disable();
            pauseScript.playerInputs.Disable();
            inventoryMenu.SetActive(true);
            menuActivated = true;
        }
        else if (playerInputs.PlayerActions.Inventory.triggered && menuActivated == true)
        {
            Time.timeScale = 1;
            characterMovement.playerInputs.Enable();
            pauseScript.playerInputs.Enable();
            inventoryMenu.SetActive(false);
            menuActivated = false;
        }
    }

    public bool UseItem(string itemName)
    {
        for (int i = 0; i < itemSOs.Length; i++)
        {
            if (itemSOs[i].itemName == itemName)
            {
                // Keys are picked by type; a key with no matching door near falls through, the
                // search goes on and the call ends false unless another entry of the same name
                // applies.
                KeySO key = itemSOs[i] as KeySO;

                if (key != null)
                {
                    if (currentDoor != null && currentDoor.requiredKeyID == key.keyID)
                    {
                        currentDoor.ToggleDoor();
                        // Removes every entry with this keyID from keys.
                        RemoveKey(key.keyID);
                        return true;
                    }
                }
                else
                {
                    // Returns the effect's result without searching further, so the first ItemSO
                    // with the name wins.
                    return itemSOs[i].UseItem();
                }
            }
        }

        return false;
    }

    public int AddItem(string itemName, int quantity, Sprite itemSprite, string itemDescription)
    {
        for (int i = 0; i < itemSlot.Length; i++)
        {
            // && binds tighter than ||: a slot is taken if it is not full and holds this name, or
            // if it is empty (quantity 0).
            if (itemSlot[i].isFull == false && itemSlot[i].itemName == itemName || itemSlot[i].quantity == 0)
            {
                int leftOverItems = itemSlot[i].AddItem(itemName, quantity, itemSprite, itemDescription);
                if (leftOverItems > 0)
                {
                    // The remainder is added again from the first slot; the slot just used is
                    // passed over if it is now full.
                    leftOverItems = AddItem(itemName, leftOverItems, itemSprite, itemDescription);
                }
                return leftOverItems;
            }
        }
        // The whole quantity is returned when no slot fits; Item keeps that as its remaining
        // count.
        return quantity;
    }

    public void DeselectAllSlots()
    {
        for (int i = 0; i < itemSlot.Length; i++)
        {
            itemSlot[i].selectedShader.SetActive(false);
            itemSlot[i].thisItemSelected = false;
        }
    }

    public void ReorganizeInventory()
    {
        // One pass moves an item into an empty slot just before it; for example [empty, A, B]
        // becomes [A, B, empty], as each moved item leaves a gap the next step fills.
        for (int i = 0; i < itemSlot.Length - 1; i++)
        {
            if (itemSlot[i].quantity == 0 && itemSlot[i + 1].quantity > 0)
            {
                itemSlot[i].itemName = itemSlot[i + 1].itemName;
                itemSlot[i].itemSprite = itemSlot[i + 1].itemSprite;
                itemSlot[i].itemDescription = itemSlot[i + 1].itemDescription;
                itemSlot[i].quantity = itemSlot[i + 1].quantity;
                itemSlot[i].itemImage.sprite = itemSlot[i + 1].itemSprite;
                itemSlot[i].quantityText.text = itemSlot[i + 1].quantity.ToString();
                itemSlot[i].quantityText.enabled = true;
                itemSlot[i].isFull = itemSlot[i + 1].isFull;
                itemSlot[i + 1].EmptySlot();
            }
        }
    }

    public void AddKey(KeySO newKey)
    {
        for (int i = 0; i < itemSlot.Length; i++)
        {
            // A key goes into the first empty slot; when none is empty it is not stored.
            if (itemSlot[i].quantity == 0)
            {
                itemSlot[i].AddItem(newKey.itemName, 1, newKey.keyIcon, newKey.description);
                keys.Add(newKey);
                break;
            }
            else if (itemSlot[i].isFull == true && i == itemSlot.Length - 1)
            {
                break;
            }
        }
    }

    public void RemoveKey(int keyID)
    {
        keys.RemoveAll(key => key.keyID == keyID);
    }

    public void SetNearDoor(Door door)
    {
        currentDoor = door;
    }

    public void ExitDoorTrigger()
    {
        currentDoor = null;
    }

    public void UpdateInventoryUI()
    {
        for (int i = 0; i < itemSlot.Length; i++)
        {
            // Rebuilds the slots from keys in order: slot i shows key i and the rest are emptied.
            if (i < keys.Count)
            {
                itemSlot[i].AddItem(keys[i].itemName, 1, keys[i].keyIcon, keys[i].description);
            }
            else
            {
                itemSlot[i].EmptySlot();
            }
        }
    }
}
