/*
 * Fires fans of bullets at the player while in range. A coroutine shoots shotsPerWave red arcs,
 * then shotsPerWave purple arcs, each after a shootInterval wait, and then rests for
 * breakDuration. The isShooting flag stops Update from starting a second cycle while one is
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretShotgun : MonoBehaviour
{
    public GameObject redBulletPrefab;
    public GameObject purpleBulletPrefab;
    public Transform shootingPoint;
    public int shotsPerWave = 5;
    public float shootInterval = 1f;
    public float breakDuration = 2f;
    /// <summary>
    /// degreesPerBullet must stay positive for the loop in ShootArc to end, and Range only limits
    /// the Inspector slider.
    /// </summary>
    [Range(1, 360)] public float arcAngle = 30f;
    [Range(1, 30)] public float degreesPerBullet = 5f;
    public float detectionRange = 10f; // Range to detect the player

    private bool isShooting = false;

    private Transform player;        // Reference to the player's transform

    void Start()
    {
        // Find the player in the scene
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    void Update()
    {
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        if (playerObject == null)
        {
            return;
        }
        player = playerObject.transform;
        // The player is looked up every frame and without one the turret does nothing; leaving
        // range does not stop a cycle already started.
        if (!isShooting && Vector3.Distance(transform.position, player.position) <= detectionRange)
        {
            StartCoroutine(ShotgunAttack());
        }
    }

    IEnumerator ShotgunAttack()
    {
        isShooting = true;

        Debug.Log("Executing ShotgunAttack");
        for (int i = 0; i < shotsPerWave; i++)
        {
            yield return new WaitForSeconds(shootInterval);
            ShootArc(redBulletPrefab, arcAngle, degreesPerBullet);
        }

        for (int i = 0; i < shotsPerWave; i++)
        {
            yield return new WaitForSeconds(shootInterval);
            ShootArc(purpleBulletPrefab, arcAngle, degreesPerBullet);
        }

        // With default values one cycle takes 5 + 5 + 2 = 12 seconds before the range check can
        // start another.
        yield return new WaitForSeconds(breakDuration);
        isShooting = false;
        yield return null;
    }

    void ShootArc(GameObject bulletPrefab, float arcAngle, float degreesPerBullet)
    {
        Vector2 baseDirection = shootingPoint.right;

        // Angles run from -arcAngle/2 up to +arcAngle/2. Defaults of 30 and 5 give -15, -10 up to
        // 15, which is seven bullets, while a step of 7 gives -15, -8, -1, 6, 13, which is five
        // bullets.
        for (float angle = -arcAngle / 2; angle <= arcAngle / 2; angle += degreesPerBullet)
        {
            // Each bullet's spawn rotation and direction include its spread angle.
            Quaternion rotation = shootingPoint.rotation * Quaternion.Euler(0, 0, angle);
            Vector2 direction = Quaternion.Euler(0, 0, angle) * baseDirection;
            GameObject bullet = Instantiate(bulletPrefab, shootingPoint.position, rotation);
            if (bullet.GetComponent<BulletMovement>() != null)
            {
                bullet.GetComponent<BulletMovement>().SetBulletDirection(direction);
            }
            else if (bullet.GetComponent<BulletMovementPurple>() != null)
            {
                bullet.GetComponent<BulletMovementPurple>().SetBulletDirection(direction);
            }
        }
    }

}
