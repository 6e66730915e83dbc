using UnityEngine;

public class Turret : MonoBehaviour
{
    public GameObject bulletPrefab;   // Assign during design
    public Transform shootingPoint;   // The point from which bullets spawn
    public float shootInterval = 1f;  // Time between shots
    public float detectionRange = 10f; // Range to detect the player

    private float timeSinceLastShot = 0f;
    private Transform player;        // Reference to the player's transform

    void Start()
    {
        // Find the player in the scene
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            // The player may not exist yet at Start, so Update keeps searching until it is found.
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    void Update()
    {
        if (player == null)
        {
            // Look for the player again if it was not found yet
            if (GameObject.FindGameObjectWithTag("Player") != null)
            {
                player = GameObject.FindGameObjectWithTag("Player").transform;
            }
        }

        if (player != null && Vector3.Distance(transform.position, player.position) <= detectionRange)
        {
            // The timer only advances while the player is in range, so a shot fires one full
            // interval after the player enters range.
            timeSinceLastShot += Time.deltaTime;
            if (timeSinceLastShot >= shootInterval)
            {
                Shoot();
                timeSinceLastShot = 0f;
            }
        }
    }

    void Shoot()
    {
        GameObject bullet = Instantiate(bulletPrefab, shootingPoint.position, shootingPoint.rotation);
        // Bullets with a movement script get the shooting point's right vector as direction; other
        // bullets are only rotated.
        if (bullet.GetComponent<BulletMovement>() != null)
        {
            bullet.GetComponent<BulletMovement>().SetBulletDirection(shootingPoint.right);
        }
        else if (bullet.GetComponent<BulletMovementPurple>() != null)
        {
            bullet.GetComponent<BulletMovementPurple>().SetBulletDirection(shootingPoint.right);
        }
        else
        {
            // Fallback: rotate the bullet itself
            bullet.transform.Rotate(0f, 0f, shootingPoint.rotation.z-90);
        }
        
    }

   


}
