using UnityEngine;

/// <summary>
/// Spins continuously at rotationSpeed degrees per second around the Z axis.
/// </summary>
public class TurretSpeen : MonoBehaviour
{
    public float rotationSpeed = 10f; // Speed of rotation (adjust as needed)

    void Update()
    {
        // Rotate around the Z-axis (adjust the axis for different orientations)
        transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
    }
}
