/*
 * A door that opens once when the player uses the matching key near it. The trigger registers this
 * door with InventoryManager as currentDoor on entry and clears it on exit.
 * InventoryManager.UseItem calls ToggleDoor when a key's keyID equals requiredKeyID. The door
 * turns smoothly and its collider is disabled so the player can pass.
 */
using System.Collections;
using UnityEngine;

public class Door : MonoBehaviour
{
    public int requiredKeyID;
    public bool isOpen;
    public GameObject door;
    public float rotationSpeed = 2f;
    private BoxCollider doorCollider;
    public GameObject inventory;
    private InventoryManager inventoryManager;
    private Quaternion targetRotation;

    void Start()
    {
        // GetComponentInParent also checks the door object itself before its parents.
        doorCollider = door.GetComponentInParent<BoxCollider>();
        inventoryManager = inventory.GetComponent<InventoryManager>();
    }

    public void ToggleDoor()
    {
        // Opening is one-way: a second call when already open does nothing.
        if(!isOpen)
        {
            isOpen = true;
            // Multiplying on the right turns the door -90 degrees about its own local X axis.
            targetRotation = door.transform.rotation * Quaternion.Euler(-90f, 0f, 0f);
            StartCoroutine(RotateDoor());

            if (doorCollider != null)
            {
                // The collider is turned off at the start of the swing, so the way is open before
                // the turn ends.
                doorCollider.enabled = false;
            }
        }
    }

    void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (inventoryManager != null)
            {
                inventoryManager.SetNearDoor(this);
            }
        }
    }

    void OnTriggerExit (Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (inventory != null)
            {
                inventoryManager.ExitDoorTrigger();
            }
        }
    }

    private IEnumerator RotateDoor()
    {
        Quaternion initialRotation = door.transform.rotation;
        float time = 0f;

        while (time < 1f)
        {
            // With rotationSpeed 2 the turn takes about 0.5 s; the last line snaps to the exact
            // target, as time can pass 1.
            time += Time.deltaTime * rotationSpeed;
            door.transform.rotation = Quaternion.Slerp(initialRotation, targetRotation, time);
            yield return null;
        }

        door.transform.rotation = targetRotation;
    }
}
