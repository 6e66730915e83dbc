using UnityEngine;

public class PlayerTrackingTurret : MonoBehaviour
{
    public float rotationSpeed = 5f;
    public float trackingRange = 10f; // Range at which the turret tracks the player
    private Transform player;

    /// <summary>
    /// The player may be spawned after this turret starts; LateUpdate retries the lookup until the
    /// player is found.
    /// </summary>
    private void Start()
    {
        // Find the player at the start
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    private void LateUpdate()
    {

        if(player == null)
        {
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            if (playerObject != null)
            {
                player = playerObject.transform;
            }
        }
        // Check if the player exists and is within tracking range
        if (player != null && Vector3.Distance(transform.position, player.position) <= trackingRange)
        {
            // Calculate direction from turret to player
            Vector3 direction = player.position - transform.position;

            // Calculate rotation towards the player
            Quaternion targetRotation = Quaternion.LookRotation(Vector3.forward, direction);
            // Slerp by rotationSpeed times the frame time eases the turret toward the player
            // instead of snapping to it.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
        }
    }
}
