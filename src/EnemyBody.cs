/*
 * Empty marker: EnemyCheck finds an enemy's body by looking for this component.
 */
using UnityEngine;

public class EnemyBody : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    
}
