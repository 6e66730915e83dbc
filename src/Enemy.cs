using UnityEngine;

public class Enemy : MonoBehaviour
{
    public EnemySpawner enemySpawner;

    void Start()
    {
        // A spawner hands itself to the enemies it makes; only others look one up.
        if (enemySpawner == null)
        {
            enemySpawner = FindObjectOfType<EnemySpawner>();
        }
        
    }

    /// <summary>
    /// Reports to the spawner however this object is destroyed, including scene unload.
    /// </summary>
    void OnDestroy()
    {
        
        if (enemySpawner != null)
        {
            enemySpawner.EnemyDefeated();
        }
    }
}
