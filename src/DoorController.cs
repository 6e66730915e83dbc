/*
 * Starts with the open door showing and the closed one hidden. Each ToggleDoorState call flips
 * both, so they stay opposite.
 */
using UnityEngine;

public class DoorController : MonoBehaviour
{
    public GameObject doorClosed;
    public GameObject doorOpened;

    private void Start()
    {
        
        doorClosed.SetActive(false);
        doorOpened.SetActive(true);
    }

    public void ToggleDoorState()
    {
        doorClosed.SetActive(!doorClosed.activeSelf);
        doorOpened.SetActive(!doorOpened.activeSelf);
    }
}
