using UnityEngine;

/// <summary>
/// M swaps the main camera and the map camera. Pillar icons show while the map is on.
/// </summary>
public class MapToggle : MonoBehaviour
{
    public Camera mainCamera;
    public Camera mapCamera;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            SwitchCameras();
        }
    }

    public void SwitchCameras()
    {
        mainCamera.enabled = !mainCamera.enabled;
        mapCamera.enabled = !mainCamera.enabled;

        foreach (PillarDisplay pillar in FindObjectsOfType<PillarDisplay>())
        {
            if (mapCamera.enabled)
            {
                pillar.ActivatePillar();
            }
            else
            {
                pillar.DeletePillars();
            }
        }
    }

    public bool isMainOn()
    {
        return mainCamera.enabled;
    }
}
