/*
 * Plays its hit sound when created. For each collider that enters its trigger, it damages enemies
 * and bosses by a base amount plus one per Bomb and one per Landmine held, and knocks enemies
 * back. The knockback is an impulse away from the centre of the explosion, and a coroutine cancels
 * it after knockbackDuration by zeroing the enemy's velocity. An explosion that isn't friendly
 * also takes one health from the player. DeleteExplosion destroys the object when something calls
 * it.
 */
using UnityEngine;

public class ExplosionDamage : MonoBehaviour
{
    public float baseExlosion = 3f;
    private float explosionDamage;
    public AudioClip hitSound;
    public float knockbackForce = 5f;  // Adjust the knockback force as needed
    public float knockbackDuration = 0.2f; // Adjust the knockback duration
    private AudioSource audioSource;
    public bool isFriendly;
    

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    if (hitSound != null)
    {
        audioSource.PlayOneShot(hitSound);
    }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        EnemyHealth enemyHealth = other.GetComponent<EnemyHealth>();
        BossEnemy BossHealth = other.GetComponent<BossEnemy>();

        string itemName = "Bomb"; 
        int itemCount = ItemManager.Instance.GetItemCount(itemName);
        string itemName2 = "Landmine"; 
        int itemCount2 = ItemManager.Instance.GetItemCount(itemName2);

        // This is recomputed on every hit, so item changes take effect at once. Base 3 with 2
        // Bombs and 1 Landmine gives 3 + 2 + 1 = 6.
        explosionDamage = baseExlosion + itemCount * 1.0f + itemCount2 * 1.0f;
        

        

        if (other.CompareTag("Enemy"))
        {
            // Objects tagged Enemy are expected to carry EnemyHealth, and objects tagged Boss to
            // carry BossEnemy.
            enemyHealth.TakeDamage(explosionDamage);

            Rigidbody2D enemyRigidbody = other.GetComponent<Rigidbody2D>();
            if (enemyRigidbody != null)
            {
                // The push points from the explosion's centre toward the enemy, so enemies are
                // thrown outward.
                Vector2 knockbackDirection = (other.transform.position - transform.position).normalized;

                // Reset velocity to zero before applying knockback
                enemyRigidbody.velocity = Vector2.zero;

                enemyRigidbody.AddForce(knockbackDirection * knockbackForce, ForceMode2D.Impulse);
                // The coroutine runs on this explosion, so it stops too if the explosion is
                // destroyed before knockbackDuration has passed.
                StartCoroutine(StopKnockback(enemyRigidbody));
            }
        }

        if (other.CompareTag("Boss"))
        {
            BossHealth.TakeDamage(explosionDamage);

        }

        // Setting isFriendly to true spares the player from the blast.
        if (other.CompareTag("Player") && isFriendly != true)
        {
            other.GetComponent<PlayerHealth>().TakeDamage(1);

        }

    }

    private System.Collections.IEnumerator StopKnockback(Rigidbody2D enemy)
    {
        // This counts scaled time, like the other timed waits.
        yield return new WaitForSeconds(knockbackDuration);

        // Check if the enemy instance still exists
        if (enemy != null)
        {
            // Reset enemy velocity to stop knockback effect
            enemy.velocity = Vector2.zero;
        }

        yield return null;
    }

    public void DeleteExplosion()
    {
        Destroy(gameObject);
    }
    
}
