using UnityEngine;

public class SwordTurner : MonoBehaviour
{ 
    public Animator swordAnimator;
    public float rotationSpeed = 5f; // Adjust rotation speed as needed

    void Update()
    {
        

        // Calculate direction from sword to mouse
        Vector3 direction = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position).normalized;

        // Calculate the target rotation
        float targetAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg+90;

        // Smoothly rotate towards the direction
        Quaternion targetRotation = Quaternion.Euler(0, 0, targetAngle);
        // Using rotationSpeed * deltaTime as the Slerp fraction eases toward the cursor, moving
        // faster when far off and slowing as it closes.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);

        if (Input.GetMouseButtonDown(0))
        {
            swordAnimator.SetTrigger("Swing");
            
        }
    }
}
