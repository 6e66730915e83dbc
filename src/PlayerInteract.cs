using UnityEngine;

public class PlayerInteract : MonoBehaviour
{
    public float interactRange = 2f;

    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.E))
        {

            TryInteract();
        }
    }

    private void TryInteract()
    {
        // Check for nearby interactable objects within the interact range
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, interactRange);

        foreach (Collider2D collider in colliders)
        {
            Interactable interactable = collider.GetComponent<Interactable>();
            if (interactable != null)
            {
                // Call the Interact method of the interactable object
                interactable.Interact();
            }
        }
    }
}
