/*
 * Runs one combat room: the player's first entry into the trigger toggles every door and spawns
 * one randomly chosen enemy preset, one enemy at a time. Each defeat event raises a counter, and
 * once it equals the preset size the doors toggle back, listed objects are disabled, and a key and
 * possibly a pillar appear. The room also hands out a cached path point and a fixed square around
 * itself for other code to query.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

[System.Serializable]
public class EnemyPreset
{
    public GameObject[] enemies; // Array of enemy prefabs
}

public class Room : MonoBehaviour
{
    public GameObject[] doors;
    public EnemyPreset[] Presets; // Array of enemy presets
    public Transform[] spawnPoints;
    public GameObject keyPrefab;
    public float spawnDelay = 1f;
    private bool enemiesSpawned = false;
    private int enemiesDefeated = 0;

    public GameObject pillarPrefab;
    public Transform KeySpawnPoint;

    public GameObject[] DisableAfterClear;

    private GameObject[] preset;


        /// <summary>
        /// Runs on every camera render, so the path point gets cached early and each door is
        /// re-tagged "Door" even if something changed its tag.
        /// </summary>
        void OnRenderObject()
    {
        readPathPoint();
        foreach (GameObject door in doors)
        {
            if (door.tag != "Door")
            {
                door.tag = "Door";
            }
        }
    }
    

    void OnTriggerEnter2D(Collider2D other)
    {
        // The enemiesSpawned flag makes this a one-time event per room, so re-entering after a
        // clear does nothing.
        if (other.CompareTag("Player") && !enemiesSpawned)
        {
            foreach (GameObject door in doors)
            {
                DoorController doorController = door.GetComponent<DoorController>();
                if (doorController != null)
                {
                    // OpenDoors calls this same toggle on clear, so each door's state is flipped
                    // exactly twice per room.
                    doorController.ToggleDoorState();
                }
            }
            // StartCoroutine runs up to the first yield at once, so preset is already set before
            // any defeat event can arrive.
            StartCoroutine(SpawnEnemiesWithDelay());
            enemiesSpawned = true;
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so any preset index from 0 to Length-1 can
    /// be chosen.
    /// </summary>
    IEnumerator SpawnEnemiesWithDelay()
    {
        // Choose a random preset
        preset = Presets[Random.Range(0, Presets.Length)].enemies;

        // Loop through each enemy in the preset
        for (int i = 0; i < preset.Length; i++)
        {
            GameObject enemyPrefab = preset[i];
            // Spawn points are picked independently, so several enemies can share one point.
            Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)]; // Randomly select one of the enemy's possible spawn points
            GameObject enemy = Instantiate(enemyPrefab, spawnPoint.position, Quaternion.identity);
            EnemyHealth enemyHealth = enemy.GetComponent<EnemyHealth>();
            if (enemyHealth != null)
            {
                enemyHealth.OnDefeated += OnEnemyDefeated;
            }
            BossEnemy bossEnemy = enemy.GetComponent<BossEnemy>();
            if (bossEnemy != null)
            {
                bossEnemy.OnDefeated += OnEnemyDefeated;
            }
            // The delay also follows the last enemy, which only delays the coroutine's end.
            yield return new WaitForSeconds(spawnDelay);
        }
    }

    void OnEnemyDefeated()
    {
        enemiesDefeated++;
        // With a three-enemy preset, the third defeat makes the count equal 3 and triggers the
        // clear rewards once.
        if (AreAllEnemiesDefeated())
        {
            OpenDoors();
            SpawnKey();
            SpawnPillar();
        }
    }

    void SpawnPillar(){
        string Pillar = "Pillar";
        int PillarCount = ItemManager.Instance.GetItemCount(Pillar);
        // Any nonzero Pillar count spawns a single pillar at the room's centre, not one per item.
        if (PillarCount != 0)
        {
            Instantiate(pillarPrefab, this.transform.position, Quaternion.identity);
        }

        Debug.Log("Pillar spawned at: " + transform.position);
    }

    bool AreAllEnemiesDefeated()
    {
        return enemiesDefeated == preset.Length;
    }

    void OpenDoors()
    {
            foreach (GameObject door in doors)
                {

                    DoorController doorController = door.GetComponent<DoorController>();
                    if (doorController != null)
                    {
                        doorController.ToggleDoorState();
                    }
                }

        foreach (GameObject clearedObject in DisableAfterClear)
                {
                    clearedObject.SetActive(false);
                }
    }

    void SpawnKey()
    {
        if (keyPrefab != null)
        {
            Instantiate(keyPrefab, KeySpawnPoint.position, Quaternion.identity);
        }
    }

    [SerializeField] private float radiuss = 30f;


    public float getRadius()
    {
        return radiuss;
    }

    private Vector3 pathPoint = Vector3.zero;

    public Vector3 readPathPoint() {
        // Vector3.zero marks "not cached yet", so a Path child sitting at the world origin is
        // looked up again on each call.
        if (pathPoint != Vector3.zero) {
            return pathPoint;
        }

        Transform pathTransform = transform.Find("Path");
        if (pathTransform == null) {
            // This fallback, 25 units below the room, is not cached.
            return transform.position - new Vector3(0, 25, 0); //else return a suitable point outside the room
        }

        pathPoint = pathTransform.position;

        return pathTransform.position;
    }

    /// <summary>
    /// Returns the lower-left and upper-right corners of a 50 by 50 square; a RoomTrigger at
    /// (10,0,0) gives (-15,-25,0) and (35,25,0).
    /// </summary>
    public Vector3[] getRoomCorners() {

        Vector3[] corners = new Vector3[2];

        Transform roomTriggerTransform = transform.Find("RoomTrigger");
        if (roomTriggerTransform != null) {
        corners[0] = roomTriggerTransform.position - new Vector3(25,25,0);
        corners[1] = roomTriggerTransform.position + new Vector3(25,25,0);

        } else {
        corners[0] = transform.position - new Vector3(25,25,0);
        corners[1] = transform.position + new Vector3(25,25,0);
        }



        return corners;
    }
}
