using UnityEngine;

/// <summary>
/// Loot on the ground: the player touching it picks up the item and queues its title card.
/// </summary>
public class ItemPickup : MonoBehaviour
{
    public Item item;
    public Sprite displaySprite;
    public string displayName;
    public string description;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            ItemManager.Instance.PickUpItem(item);
            SplashText.EnqueueSplashText(displayName, description, displaySprite);
            Destroy(gameObject);
        }
    }
}
