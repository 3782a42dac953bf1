/*
 * Sits on the player's stomp area: touching an enemy's HeadCheck bounces the player up at 6.
 */
using UnityEngine;

public class CharacterKillingZone : MonoBehaviour
{
    public Rigidbody player;

    private void OnTriggerEnter (Collider collision)
    {
        if (collision.GetComponent<HeadCheck>())
        {
            // This replaces the whole velocity, so the bounce also clears horizontal and falling
            // speed.
            player.velocity = new Vector3(0,6,0);
        }
    }

    
}
