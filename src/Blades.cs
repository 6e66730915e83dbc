using UnityEngine;

public class Blades : MonoBehaviour
{
    public GameObject blade;
    public int BladeCount = 2;
    public float BladeDuration = 5f;
    public GameObject Spawner;

    /// <summary>
    /// With any Blades item held, each kill spawns BladeCount spinning blades spread evenly around
    /// the spawner, each destroyed after BladeDuration.
    /// </summary>
    public void OnEnemyKill()
    {
        if (ItemManager.Instance.GetItemCount("Blades") > 0)
        {
            for (int i = 0; i < BladeCount; i++)
            {
                float rotationAngle = i * (360f / BladeCount);

                GameObject bladeObject = Instantiate(blade, Spawner.transform.position, Quaternion.Euler(0, 0, rotationAngle));
                bladeObject.transform.parent = Spawner.transform;
                Destroy(bladeObject, BladeDuration);
            }
        }
    }
}
