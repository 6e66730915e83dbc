/*
 * Shows the inventory canvas only while Tab is held and hides it the rest of the time. It finds
 * the canvas again each frame through the CanvasFinder on the object named Inventory. The held
 * state comes from key-down and key-up events.
 */
using UnityEngine;

public class InventoryOpen : MonoBehaviour
{
    private bool isTabHeldDown = false;
    private GameObject Inventory;

    private void Update()
    {
        // GameObject.Find only returns active objects, so the Inventory object must stay active
        // even while its canvas is hidden.
        CanvasFinder canvasFinder = GameObject.Find("Inventory").GetComponent<CanvasFinder>();
        Inventory = canvasFinder.canvas;
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            isTabHeldDown = true;
        }
        else if (Input.GetKeyUp(KeyCode.Tab))
        {
            isTabHeldDown = false;
        }

        if (isTabHeldDown)
        {
            OpenInventory();
        }
        else
        {
            CloseInventory();
        }
    }

    private void OpenInventory()
    {
        Inventory.SetActive(true);
        
    }

    private void CloseInventory()
    {
        Inventory.SetActive(false);
    }
}
