using UnityEngine;

/// <summary>
/// The scene's follow camera, as a camera package would set it up in the editor: it keeps the main
/// camera over the player.
/// </summary>
public class FollowCamera : MonoBehaviour
{
    void LateUpdate()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
    }
}
