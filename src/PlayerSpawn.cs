using UnityEngine;

/// <summary>
/// The spawn runs in the first Update, not Awake. The moved flag makes sure only one player is
/// created.
/// </summary>
public class PlayerSpawn : MonoBehaviour
{
    public GameObject player; // Reference to the GameObject to spawn
    private GameObject spawnedPlayer; // Reference to the spawned GameObject
    private bool moved;

    void Awake()
    {




    }

    // Update is called once per frame
    void Update()
    {

        if(!moved){
            spawnedPlayer = Instantiate(player, this.gameObject.transform.position, Quaternion.identity);
            spawnedPlayer.transform.position = this.gameObject.transform.position; // Spawn at the GameObject's position
            moved = true;
        }
    }
}
