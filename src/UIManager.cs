using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; // Required for UI components

public class UIManager : MonoBehaviour
{

    private PlayerHealth playerHealth;
    public Image heartPrefab; // Reference to the heart prefab
    public Transform heartsContainer; // Parent container for hearts
    public Sprite fullHeartSprite; // Reference to the full heart sprite
    public Sprite halfHeartSprite; // Reference to the half heart sprite
    public Sprite emptyHeartSprite; // Reference to the empty heart sprite

    private List<Image> heartImages = new List<Image>();
    private float heartSpacing = 70f; // Adjust based on heart size and desired spacing

    void Start()
    {
    }

    private void InitializeHearts()
    {
        // Integer division drops an odd last point, so a max health of 7 shows 3 hearts.
        int maxHearts = playerHealth.GetMaxHealth() / 2; // Each heart represents 2 health points

        // Clear existing hearts if any
        foreach (var heart in heartImages)
        {
            // Old hearts are destroyed before new ones are created so repeated rebuilds do not
            // stack duplicates.
            Destroy(heart.gameObject);
        }
        heartImages.Clear();

        // Create new hearts
        for (int i = 0; i < maxHearts; i++)
        {
            Image newHeart = Instantiate(heartPrefab, heartsContainer);
            heartImages.Add(newHeart);

            // Position the heart

            float xPosition = i * heartSpacing;
            newHeart.rectTransform.anchoredPosition = new Vector2(xPosition, 0f);
        }

        // Update hearts to reflect current health
        UpdateHearts();
    }

    private void UpdateHearts()
    {
        int currentHealth = playerHealth.GetCurrentHealth();
        int maxHealth = playerHealth.GetMaxHealth();

        // Health is poured into hearts from the left: 5 health over 3 hearts gives full, full,
        // half.
        for (int i = 0; i < heartImages.Count; i++)
        {
            if (currentHealth >= 2)
            {
                // Full heart
                heartImages[i].sprite = fullHeartSprite;
                currentHealth -= 2; // Reduce health points accordingly
            }
            else if (currentHealth == 1)
            {
                // Half heart
                heartImages[i].sprite = halfHeartSprite;
                currentHealth -= 1;
            }
            else
            {
                // Empty heart
                heartImages[i].sprite = emptyHeartSprite;
                // No health points remaining in this heart
            }
        }
    }

    /// <summary>
    /// Rebuilds the hearts so their count matches the current max health.
    /// </summary>
    public void UpdateMaxHealth()
    {
        // Reinitialize hearts to match the new max health
        InitializeHearts();
    }
    void Update()
    {
        // Find the player in the scene
        playerHealth = FindObjectOfType<PlayerHealth>();

        if (playerHealth == null)
        {
            return;
        }
       // Update and rebuild the hearts
       
        UpdateHearts();
        // The hearts are destroyed and recreated every frame, and the rebuild sets the sprites
        // again itself.
        InitializeHearts();
    }
}
