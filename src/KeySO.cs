/*
 * Key item: InventoryManager opens the door whose requiredKeyID equals keyID.
 */
using UnityEngine;

[CreateAssetMenu]
public class KeySO : ItemSO
{
    public int keyID;
    public Sprite keyIcon;
    public string description;
}
