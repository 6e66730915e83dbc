using UnityEngine;

public class PointToMarker : MonoBehaviour
{
    public GameObject pointer;
    private GameObject MarkerInstance;

    public GameObject NoRotateSprite;

    void Update()
    {

        // The Map object and its Marker are looked up every frame; while no marker is set, the
        // pointer keeps its last rotation.
        MarkerInstance = GameObject.Find("Map").GetComponent<Marker>().GetCurrentMarker();

        if (MarkerInstance != null)
        {
            // Point towards the marker for the pointer
            Vector3 directionToMarker = MarkerInstance.transform.position - transform.position;
            // Subtracting 90 degrees makes the sprite's up axis point at the marker, because Atan2
            // measures from the x axis.
            pointer.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(directionToMarker.y, directionToMarker.x) * Mathf.Rad2Deg - 90f);

            // Set rotation to zero for the no-rotate sprite
            NoRotateSprite.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
    }
}
