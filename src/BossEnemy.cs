using UnityEngine;

public class BossEnemy : MonoBehaviour
{
    public float maxHealth = 100f;
    private float currentHealth;
    private bool isDefeated;

    public event System.Action OnDefeated;

    void Start()
    {
        currentHealth = maxHealth;
    }

    /// <summary>
    /// OnDefeated is raised once, when health first reaches zero; then the boss is destroyed.
    /// </summary>
    public void TakeDamage(float damage)
    {
        currentHealth -= damage;

        if (currentHealth <= 0 && !isDefeated)
        {
            isDefeated = true;
            if (OnDefeated != null)
            {
                OnDefeated();
            }
            Destroy(gameObject);
        }
    }
}
