/*
 * A pickup in the world: touching the Player adds its items to the inventory. It is destroyed when
 * all fit, or keeps the leftover count for a later touch.
 */
using System;
using UnityEngine;

public class Item : MonoBehaviour
{
    [SerializeField] private string itemName;
    [SerializeField] private int quantity;
    [SerializeField] private Sprite sprite;
    [TextArea]
    [SerializeField] private String itemDescription;
    private InventoryManager inventoryManager;

    private void Start()
    {
        // Needs a GameObject named "Inventory" with InventoryManager.
        inventoryManager = GameObject.Find("Inventory").GetComponent<InventoryManager>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            int leftOverItems = inventoryManager.AddItem(itemName, quantity, sprite, itemDescription);
            if (leftOverItems <= 0)
            {
                Destroy(gameObject);
            }
            else
            {
                // Next touch tries only what did not fit.
                quantity = leftOverItems;
            }
        }
    }
}
