/*
 * Deals BaseBladeDamage to each collider entering the trigger, through EnemyHealth on objects
 * tagged Enemy and through BossEnemy on objects tagged Boss.
 */
using UnityEngine;

public class SmolBladeDamage : MonoBehaviour
{
    public float BaseBladeDamage = 3f;

    void OnTriggerEnter2D(Collider2D other)
    {
        EnemyHealth enemyHealth = other.GetComponent<EnemyHealth>();
        BossEnemy BossHealth = other.GetComponent<BossEnemy>();

        if (other.CompareTag("Enemy"))
        {
            enemyHealth.TakeDamage(BaseBladeDamage);
        }

        if (other.CompareTag("Boss"))
        {
            BossHealth.TakeDamage(BaseBladeDamage);
        }

    }
}
