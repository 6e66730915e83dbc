using UnityEngine;

/// <summary>
/// The map icon of a pillar. Clicking it teleports the player to an unused pillar, uses the pillar
/// up and switches back to the main camera.
/// </summary>
public class MapImageHandle : MonoBehaviour
{
    private PillarDisplay pillar;

    public void SetPillarReference(PillarDisplay pillarDisplay)
    {
        pillar = pillarDisplay;
    }

    public void OnClick()
    {
        if (!pillar.CheckUse())
        {
            PlayerTeleport playerTeleport = FindObjectOfType<PlayerTeleport>();
            playerTeleport.SetTargetPosition(pillar.transform.position);
            playerTeleport.Teleport();
            pillar.SetUsed();
            FindObjectOfType<MapToggle>().SwitchCameras();
        }
    }
}
