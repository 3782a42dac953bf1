/*
 * Sits on an enemy's head: when the player's CharacterKillingZone enters it, the enemy dies and
 * WinningScript.enemies drops by one. The isDead flag stops a second stomp from counting again.
 */
using UnityEngine;

public class HeadCheck : MonoBehaviour
{
    public GameObject player;
    private WinningScript winningScript;
    public GameObject enemy;
    private EnemyMovement enemyScript;
    private bool isDead;

    void Start()
    {
        enemyScript = enemy.GetComponent<EnemyMovement>();
        winningScript = player.GetComponent<WinningScript>();
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (!isDead && collision.GetComponent<CharacterKillingZone>())
        {
            enemyScript.Dies();
            isDead = true;
            winningScript.enemies -= 1;
        }
    }
}
