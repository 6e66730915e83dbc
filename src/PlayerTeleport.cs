using UnityEngine;

public class PlayerTeleport : MonoBehaviour
{
    private Vector3 targetPosition;

    // Method to set the target position
    public void SetTargetPosition(Vector3 position)
    {
        targetPosition = position;
    }

    // Method to teleport the player
    public void Teleport()
    {
        // Check if the player GameObject is not null
        if (this != null)
        {

                // Set the position of the player
                this.transform.position = targetPosition;



        }
        else
        {
            Debug.LogError("Player not found!");
        }

        // The target is cleared after use, so a second Teleport without a new target sends the
        // player to the origin.
        targetPosition = Vector3.zero;
    }
}
