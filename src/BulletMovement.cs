using UnityEngine;

/// <summary>
/// Flies along its direction in world space until its lifetime runs out. Hurts the player by 1 and
/// wears down a kill shield or the Ruler shield by 1; either hit removes the bullet.
/// </summary>
public class BulletMovement : MonoBehaviour
{
    public float speed = 8f;
    public float lifetime = 5f;
    private Vector2 direction;

    void Start()
    {
        Destroy(gameObject, lifetime);
    }

    public void SetBulletDirection(Vector2 bulletDirection)
    {
        direction = bulletDirection.normalized;
    }

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime, Space.World);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (HitTarget(other))
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The Ruler shield is told apart by the RulerBackshield on its parent, the player.
    /// </summary>
    public static bool HitTarget(Collider2D other)
    {
        ShieldDestroy killShield = other.GetComponent<ShieldDestroy>();
        RulerBackshield rulerShield = other.transform.parent != null ? other.transform.parent.GetComponent<RulerBackshield>() : null;
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerHealth>().TakeDamage(1);
            return true;
        }
        if (killShield != null)
        {
            killShield.LowerDurability(1);
            return true;
        }
        if (rulerShield != null)
        {
            rulerShield.LowerDurability(1);
            return true;
        }
        return false;
    }
}
