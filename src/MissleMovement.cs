using UnityEngine;

/// <summary>
/// Flies along its own up axis; hits like a bullet. Each sword hit turns it round and lowers its
/// health, and it breaks at zero.
/// </summary>
public class MissleMovement : MonoBehaviour
{
    public float speed = 6f;
    public float lifetime = 8f;
    public int health = 2;

    void Start()
    {
        Destroy(gameObject, lifetime);
    }

    void Update()
    {
        transform.Translate(transform.up * speed * Time.deltaTime, Space.World);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (BulletMovement.HitTarget(other))
        {
            Destroy(gameObject);
        }
    }

    public void DamageMissle(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
