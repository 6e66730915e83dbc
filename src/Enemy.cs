using UnityEngine;

public class Enemy : MonoBehaviour
{
    public EnemySpawner enemySpawner;

    void Start()
    {
        enemySpawner = FindObjectOfType<EnemySpawner>();
        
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
