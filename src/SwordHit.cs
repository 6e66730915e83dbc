/*
 * Works out sword damage on every trigger contact from base damage, rage and held item counts,
 * then acts on the other collider by tag. Enemies are damaged and knocked back, bosses are
 * damaged, red bullets are destroyed and red missiles are turned around. Rage comes from the
 * PlayerHealth found at Start, and once any non-zero rage is seen the flag stays set. A coroutine
 * later zeroes the target's velocity to end the knockback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwordHit : MonoBehaviour
{
    public float BaseSwordDamage = 3f; // Sword damage
    public float rageDamage = 2f; // Extra damage for rage


    public float knockbackForce = 5f; // Strength of the knockback
    public float knockbackDuration = 0.2f; // Duration of knockback

    private float SwordDamage;
    private PlayerHealth playerHealth;
    private bool isRage = false;
    private void Start()
    {
        playerHealth = FindObjectOfType<PlayerHealth>();
    }
    private void Update()
    {
        if (playerHealth.GetRage() != 0)
        {
            isRage = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        Update(); // The first touch may come before the first Update, so the rage is read here too.
        EnemyHealth enemy = other.GetComponent<EnemyHealth>();
        BossEnemy boss = other.GetComponent<BossEnemy>();
        string itemDamageUp = "DamageUp";
        // Item counts are read again on every contact, so gaining or losing items changes the very
        // next hit.
        int damageUpCount = ItemManager.Instance.GetItemCount(itemDamageUp);

        string itemCursedDamage = "CursedDamage";
        int CursedDamageCount = ItemManager.Instance.GetItemCount(itemCursedDamage);

        string itemNukeJuice = "NukeJuice";
        int NukeJuiceCount = ItemManager.Instance.GetItemCount(itemNukeJuice);

        string itemCorrupt = "Corrupt Amethist";
        int CorruptAmethistCount = ItemManager.Instance.GetItemCount(itemCorrupt);

        string itemAmethist = "Amethist Slime";
        int AmethistSlimeCount = ItemManager.Instance.GetItemCount(itemAmethist);

        string itemCroissant = "Croissant";
        int currentCount = ItemManager.Instance.GetItemCount(itemCroissant);
        // Example in rage with base 3, one DamageUp, one CursedDamage and one Amethist Slime:
        // 3+1+2+2+3 = 11. One Croissant then multiplies this by 1.5 to 16.5, and two Croissants
        // multiply it by 3.
        if (currentCount >= 1)
        {
            if (isRage)
            {
                SwordDamage = BaseSwordDamage + damageUpCount + rageDamage + CursedDamageCount * 2 - NukeJuiceCount * 1 - CorruptAmethistCount * 1 + AmethistSlimeCount * 3;
                SwordDamage *= 1.5f *currentCount;
            }
            else
            {
                SwordDamage = BaseSwordDamage + damageUpCount + CursedDamageCount * 2 - NukeJuiceCount * 1 - CorruptAmethistCount * 1 + AmethistSlimeCount * 2;
                SwordDamage *= 1.5f * currentCount;

            }

        }
        else if (isRage)
        {
            SwordDamage = BaseSwordDamage + damageUpCount + rageDamage + CursedDamageCount * 2 - NukeJuiceCount * 1 - CorruptAmethistCount * 1 + AmethistSlimeCount * 3;
        }
        else
        {
            SwordDamage = BaseSwordDamage + damageUpCount + CursedDamageCount * 2 - NukeJuiceCount * 1 - CorruptAmethistCount * 1 + AmethistSlimeCount * 2;
        }

        // The floor is applied after the Croissant multiplier, so large NukeJuice or Corrupt
        // Amethist penalties still deal 1, e.g. base 3 with five NukeJuice gives -2, raised to 1.
        if (SwordDamage < 1)
        {
            SwordDamage = 1;
        }
        if (other.CompareTag("Red bullet"))
        {
            Destroy(other.gameObject);
        }

        if (other.CompareTag("Enemy"))
        {
            enemy.TakeDamage(SwordDamage); // Deal damage to the enemy

            // The enemy is pushed away from the sword's position by an impulse after its velocity
            // is cleared, and the coroutine stops it after knockbackDuration seconds.
            Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                Vector2 knockbackDirection = (other.transform.position - transform.position).normalized;
                rb.velocity = Vector2.zero; // Reset current velocity
                rb.AddForce(knockbackDirection * knockbackForce, ForceMode2D.Impulse); // Apply knockback
                StartCoroutine(StopKnockback(rb));
            }
        }
        if (other.CompareTag("Boss"))
        {
            Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
            boss.TakeDamage(SwordDamage); // Deal damage to the boss

            // Bosses get no push: their velocity is zeroed at once, because a coroutine runs up to
            // its first yield inside StartCoroutine.
            StartCoroutine(StopKnockbackinstant(rb));
        }
        if (other.CompareTag("MissleRed"))
        {
            // Turning the missile 180 degrees about Z reverses its facing, and it also takes 1
            // damage.
            other.transform.Rotate(0, 0, 180);
            other.GetComponent<MissleMovement>().DamageMissle(1);
        }
    }

    private IEnumerator StopKnockback(Rigidbody2D enemy)
    {
        yield return new WaitForSeconds(knockbackDuration);

        // The target may be destroyed during the wait, and Unity's null check on a destroyed
        // object keeps this from touching it.
        if (enemy != null)
        {
            enemy.velocity = Vector2.zero; // Stops the enemy after knockback duration
        }
        yield return null;
    }
    private IEnumerator StopKnockbackinstant(Rigidbody2D enemy)
    {
        if (enemy != null)
        {
            enemy.velocity = Vector2.zero; // Stops the enemy immediately
        }
        yield return null;
    }
}
