/*
 * Hides the system cursor and, every frame, moves this object to the mouse position as seen
 * through CursorCamera. The point is taken 10 units in front of the camera, then flattened to z 0.
 */
using UnityEngine;

public class CustomCursor : MonoBehaviour
{
    public Camera CursorCamera;
    private void Start()
    {
        Cursor.visible = false;  
    }

    void Update()
    {
        UpdateCursorPosition(CursorCamera);
    }

    void UpdateCursorPosition(Camera camera)
    {
        Vector3 mousePosition = Input.mousePosition;
        // The z value is the distance from the camera, which a perspective camera needs to place
        // the point.
        Vector3 newPosition = camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10));
        transform.position = new Vector3(newPosition.x, newPosition.y, 0f);
    }
}
