/*
 * Spawns ShieldCount shields as children of Spawner, spaced evenly in rotation and each destroyed
 * after ShieldDuration seconds, but only when at least one Shield item is held.
 */
using UnityEngine;

public class SpawnShields : MonoBehaviour
{
    public GameObject shield;
    public int ShieldCount = 3;
    public float ShieldDuration = 7f;
    public GameObject Spawner;

    public void SpawnShieldsFunction()
    {
        if (ItemManager.Instance.GetItemCount("Shield") > 0)
        {
            for (int i = 0; i < ShieldCount; i++)
            {
                // Example: 3 shields get 0, 120 and 240 degrees.
                float rotationAngle = i * (360f / ShieldCount);

                GameObject shieldObject = Instantiate(shield, Spawner.transform.position, Quaternion.Euler(0, 0, rotationAngle));
                shieldObject.transform.parent = Spawner.transform;
                Destroy(shieldObject, ShieldDuration);
            }
        }
    }
}
