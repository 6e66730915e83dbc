/*
 * Spawns numberOfEnemies copies of the prefab at its own position, one second apart, and hands
 * itself to each Enemy. Each Enemy reports back through EnemyDefeated when it is destroyed. When
 * the remaining count reaches zero, it sets the Open trigger on its parent's Animator.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemyPrefab;
    public int numberOfEnemies = 3;
    private int remainingEnemies;

    void Start()
    {
        remainingEnemies = numberOfEnemies;
        StartCoroutine(SpawnEnemies());
    }

    private IEnumerator SpawnEnemies()
    {
        for (int i = 0; i < numberOfEnemies; i++)
        {
            GameObject enemy = Instantiate(enemyPrefab, transform.position, Quaternion.identity);
            // The prefab needs an Enemy component. Setting the spawner before Enemy.Start runs
            // means the enemy skips its own lookup.
            enemy.GetComponent<Enemy>().enemySpawner = this;
            yield return new WaitForSeconds(1f);
        }
    }

    public void EnemyDefeated()
    {
        remainingEnemies--;

        // Using <= means any report after zero sets the Open trigger again.
        if (remainingEnemies <= 0)
        {
            OpenDoor();
        }
    }

    private void OpenDoor()
    {
        // The spawner has to have a parent; its Animator is optional.
        Animator doorAnimator = transform.parent.gameObject.GetComponent<Animator>();
        if (doorAnimator != null)
        {
            doorAnimator.SetTrigger("Open");
        }
    }
}
