/*
 * Tracks an enemy's health. On the killing hit it raises OnDefeated, spawns effects tied to items,
 * calls the player's on-kill scripts and destroys the enemy. Attackers such as ExplosionDamage go
 * through TakeDamage, which is the only caller of Die. A Bomb spawns the explosion prefab and a
 * Landmine spawns the Glyph prefab at the body. The player's SpawnShields and Blades each get
 * called once for every kill.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int maxHealth = 100;
    private float currentHealth;
    public GameObject explosion;
    public GameObject Glyph;

     public event System.Action OnDefeated;

    void Start()
    {
        // Health is a float taken from the int maxHealth, so fractional damage adds up.
        currentHealth = maxHealth;
    }

    /// <summary>
    /// The enemy dies once health drops to zero or below: only the hit that takes it there from
    /// above zero kills it, so it dies once.
    /// </summary>
    public void TakeDamage(float damage)
    {
        // With health 2, a hit of 3 leaves -1 and calls Die. A later hit starts from -1, where
        // wasAlive is false, so Die isn't called again.
        bool wasAlive = currentHealth > 0;
        currentHealth -= damage;
        

        
        if (wasAlive && currentHealth <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        
         // Subscribers are told before the object is destroyed.
         if (OnDefeated != null)
        {
            OnDefeated();
        }


        string itemName = "Bomb"; 
        int itemCount = ItemManager.Instance.GetItemCount(itemName);

        // Holding any number of Bombs spawns just one explosion; ExplosionDamage reads the counts
        // to scale its damage.
        if (itemCount != 0)
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
        }
    
        string itemName2 = "Landmine"; 
        int itemCount2 = ItemManager.Instance.GetItemCount(itemName2);

        if (itemCount2 != 0)
        {
            Instantiate(Glyph, transform.position, Quaternion.identity);
        }

        
        // A missing player or component is only logged; the enemy is still destroyed.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
    if (player != null)
    {
            Blades spinningBlades = player.GetComponent<Blades>();
            SpawnShields spawnShields = player.GetComponent<SpawnShields>();
           

            if (spawnShields != null)
            {
                spawnShields.SpawnShieldsFunction();
            }
            else
            {
                Debug.LogError("SpawnShields script not found on the player object.");
            }

        if (spinningBlades != null)
        {
            // Notify the Blades script about the enemy kill
            spinningBlades.OnEnemyKill();
            
        }
        else
        {
            Debug.LogError("SpinningBladesOnKill script not found on the player object.");
        }
    }
        // Destroy takes effect at the end of the frame, after the calls above.
        Destroy(gameObject);
        
    }
}
