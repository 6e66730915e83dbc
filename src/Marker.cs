using UnityEngine;

/// <summary>
/// While the map camera is on, a left click places the marker at the clicked point, replacing the
/// previous one.
/// </summary>
public class Marker : MonoBehaviour
{
    public GameObject markerPrefab;
    private Camera mapCamera;
    private GameObject currentMarker;

    void Start()
    {
        mapCamera = GetComponent<Camera>();
    }

    void Update()
    {
        if (mapCamera.enabled && Input.GetMouseButtonDown(0))
        {
            Vector3 clickedPoint = mapCamera.ScreenToWorldPoint(Input.mousePosition);
            if (currentMarker != null)
            {
                Destroy(currentMarker);
            }
            currentMarker = Instantiate(markerPrefab, new Vector3(clickedPoint.x, clickedPoint.y, 0f), Quaternion.identity);
        }
    }

    public GameObject GetCurrentMarker()
    {
        return currentMarker;
    }
}
