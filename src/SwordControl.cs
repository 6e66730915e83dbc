/*
 * Spawns a sword prefab aimed at the mouse on each left click, limited by a cooldown, and removes
 * it after destroyDelay. Coffee items shorten both times and Baguette items enlarge the sword.
 */
using UnityEngine;

public class SwordControl : MonoBehaviour
{
    public GameObject prefabToSpawn;
    public Transform spawnTransform;
    public float destroyDelay = 5.0f;
    public float spawnCooldown = 2.0f;
    private float lastSpawnTime;
    public Animator animationControler;
    public float swordSizeMultiplier = 1f;

    private Camera mainCamera;

    void Start()
    {
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

    void Update()
    {
        string item = "Coffee";
        int count = ItemManager.Instance.GetItemCount(item);
        // Recomputed every frame. Example: 2 Coffees give 0.2 for both values; 5 give 0.05, which
        // stays as the cooldown but is raised to 0.1 for destroyDelay.
        spawnCooldown = 0.3f - (0.05f * count);
        destroyDelay = 0.3f - (0.05f * count);
        if (spawnCooldown < 0.05f) {
            spawnCooldown = 0.05f;
        }
        if (destroyDelay < 0.1f) {
            destroyDelay = 0.1f;
        }
        if (Input.GetMouseButtonDown(0) && Time.time - lastSpawnTime >= spawnCooldown)
        {
            SpawnPrefab();
            // The cooldown restarts even when SpawnPrefab spawns nothing.
            lastSpawnTime = Time.time;
        }
    }

    void SpawnPrefab()
    {
        if (prefabToSpawn != null && spawnTransform != null && mainCamera.enabled == true)
        {
            Vector3 directionToTarget = (mainCamera.ScreenToWorldPoint(Input.mousePosition) - spawnTransform.position).normalized;
            // Atan2 measures from the +x axis; subtracting 90 turns the transform's local up axis
            // toward the cursor.
            float rotationToTarget = Mathf.Atan2(directionToTarget.y, directionToTarget.x) * Mathf.Rad2Deg;
            rotationToTarget -= 90;

            spawnTransform.rotation = Quaternion.Euler(0f, 0f, rotationToTarget);

            GameObject spawnedPrefab = Instantiate(prefabToSpawn, spawnTransform.position, spawnTransform.rotation);
            string item = "Baguette";
            int count = ItemManager.Instance.GetItemCount(item);
            // Example: 3 Baguettes scale the sword by 1.3.
            swordSizeMultiplier = 1f + 0.1f * count;
            // Parenting to spawnTransform makes the sword follow it for its short life.
            spawnedPrefab.transform.parent = spawnTransform; 
            spawnedPrefab.transform.localScale *= swordSizeMultiplier;


            spawnedPrefab.SetActive(true);

            Destroy(spawnedPrefab, destroyDelay);
        }
    }
}
