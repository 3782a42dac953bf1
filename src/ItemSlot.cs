/*
 * One slot of the inventory menu. AddItem stacks an item up to maxNumberOfItems and returns what
 * does not fit. The first click selects the slot and shows its description; a click on the selected
 * slot uses one item through InventoryManager, and an emptied slot is refilled from the next ones.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemSlot : MonoBehaviour, IPointerClickHandler
{
    public string itemName;
    public int quantity;
    public Sprite itemSprite;
    public bool isFull;
    public string itemDescription;
    public Sprite emptySprite;
    [SerializeField] private int maxNumberOfItems;

    public Image itemImage;
    public TMP_Text quantityText;
    public TMP_Text itemDescriptionText;
    public GameObject selectedShader;
    public bool thisItemSelected;
    private InventoryManager inventoryManager;

    private void Awake()
    {
        // Needs a GameObject named "Inventory" with InventoryManager.
        inventoryManager = GameObject.Find("Inventory").GetComponent<InventoryManager>();
    }

    public int AddItem(string itemName, int quantity, Sprite itemSprite, string itemDescription)
    {
        // A full slot takes nothing, so the whole quantity goes back.
        if (isFull)
        {
            return quantity;
        }

        this.itemName = itemName;
        this.itemSprite = itemSprite;
        itemImage.sprite = itemSprite;
        this.itemDescription = itemDescription;
        this.quantity += quantity;

        int extraItems = 0;
        if (this.quantity >= maxNumberOfItems)
        {
            extraItems = this.quantity - maxNumberOfItems;
            this.quantity = maxNumberOfItems;
            isFull = true;
        }

        quantityText.text = this.quantity.ToString();
        quantityText.enabled = true;
        return extraItems;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (thisItemSelected)
        {
            // An item that cannot apply stays in the slot.
            if (inventoryManager.UseItem(itemName))
            {
                quantity -= 1;
                isFull = false;
                quantityText.text = quantity.ToString();

                if (quantity <= 0)
                {
                    EmptySlot();
                    inventoryManager.ReorganizeInventory();
                }
            }
        }
        else
        {
            inventoryManager.DeselectAllSlots();
            selectedShader.SetActive(true);
            thisItemSelected = true;
            itemDescriptionText.text = itemDescription;
        }
    }

    public void EmptySlot()
    {
        itemName = "";
        quantity = 0;
        itemDescription = "";
        itemSprite = null;
        itemImage.sprite = emptySprite;
        quantityText.enabled = false;
        isFull = false;
    }
}
