using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Health is mirrored into SavedStats on every change so it carries across scene loads.
/// </summary>
public class PlayerHealth : MonoBehaviour
{

    public Item itemBroken;
    public Sprite displaySpriteBroken;
    public string displayNameBroken;
    public string descriptionBroken;

    public GameObject splashTextPrefab;

    public int maxHealth = 6;
    private int currentHealth;
    public float invincibilityDuration = 1.5f; // Duration of invincibility after taking damage
    private bool isInvincible; // Flag to track if the player is currently invincible
    private float invincibilityTimer; // Timer to track invincibility duration
    private float rage;

    public GameObject cactusPrefab; // Reference to cactus prefab
    public float cactusSizeMultiplier = 1f; // Default size multiplier for cactus prefab

    public Color defaultColor = Color.white;
    public Color angryColor = new Color(1.0f, 0.5f, 0.5f);

    public SpriteRenderer spriteRenderer;

    private void Start()
    {
        // SavedStats holds the health between scenes. After a death it holds a large value, which
        // Update clamps down to maxHealth.
        int savedHealth = SavedStats.Instance.GetPlayerHealth();
        audioSource = GetComponent<AudioSource>();
        currentHealth = savedHealth;

        StartCoroutine(RageTimer());
    }

    private void Update()
    {
        // Check if the player is invincible
        if (isInvincible)
        {
            invincibilityTimer += Time.deltaTime;
            if (invincibilityTimer >= invincibilityDuration)
            {
                isInvincible = false;
                invincibilityTimer = 0f;
            }
        }

        string HealthUp = "HealthUp";
        int HealthUpCount = ItemManager.Instance.GetItemCount(HealthUp);

        string CursedDamage = "CursedDamage";
        int CursedDamageCount = ItemManager.Instance.GetItemCount(CursedDamage);

        string CursedHP = "CursedHP";
        int CursedHPCount = ItemManager.Instance.GetItemCount(CursedHP);

        string CorruptAmethistCursed = "Corrupt Amethist";
        int CorruptAmethistCursedCount = ItemManager.Instance.GetItemCount(CorruptAmethistCursed);

        string AmethistSlime = "Amethist Slime";
        int AmethistSlimeCount = ItemManager.Instance.GetItemCount(AmethistSlime);


        // Every item effect on max health is recomputed each frame. For example, 1 HealthUp and 1
        // CursedHP give 6 + 2 + 4 = 12.
        maxHealth = 6 + (HealthUpCount*2) - (CursedDamageCount*2) + (CursedHPCount*4) - (CorruptAmethistCursedCount*2) + (AmethistSlimeCount*4);

                  // The player is tinted while any rage time is left.
                  if (rage != 0)
            {
            // Set the component's color to the angry color
            SetColor(spriteRenderer, angryColor);
            }
            else{
            // Set the component's color back to its default color
            SetColor(spriteRenderer, defaultColor);
            }

        // Make sure health does not exceed maxHealth
        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
            SavedStats.Instance.SetPlayerHealth(currentHealth);
        }

        if (currentHealth <= 0)
        {
            Die();
        }
    }

public AudioClip hitSound;

private AudioSource audioSource;

public GameObject meteoritePrefab;

public GameObject mindShieldPrefab;

public Transform PlayerObject;

public string[] CurseableItems;
public string[] CursedItems;

private bool isCursed = false;
    /// <summary>
    /// A hit during invincibility is ignored completely, including its sound and every item
    /// trigger.
    /// </summary>
    public void TakeDamage(int damage)
    {
        // Check if the player is not invincible before applying damage
        if (!isInvincible)
        {
            // Play hit sound if assigned
            if (hitSound != null)
            {
                audioSource.PlayOneShot(hitSound);
            }

            currentHealth -= damage;
            SavedStats.Instance.SetPlayerHealth(currentHealth);

            string Rage = "Rage";
            int RageCount = ItemManager.Instance.GetItemCount(Rage);
            // Rage items begin a rage window, and later hits while it is active extend it.
            if (RageCount != 0)
            {
                if(rage == 0){
                    StartRage();
                }
                else{
                    AddRage();
                }
            }
            
            Cactus();
            Meteorite();
            MindShield();

            // Set the player as invincible after taking damage
            isInvincible = true;
            // On lethal damage, HammerTime is used first: it refills health, spends one charge and
            // curses the held items. GlassHearts come next, and death happens only when neither is
            // held.
            if (currentHealth <= 0)
            {
                
                if(ItemManager.Instance.GetItemCount("HammerTime") > 0){
                    HealToMax();
                    ItemManager.Instance.RemoveItems("HammerTime", 1);
                    CurseAll();

                } else {

                    // Check if the player has any broken items (1 or more)
                    if (ItemManager.Instance.GetItemCount("GlassHeart") >= 1)
                    {
                        string GlassHeart = "GlassHeart";
                        int GlassHeartCount = ItemManager.Instance.GetItemCount(GlassHeart);

                        // This repeats the check just above; the whole block only runs when
                        // GlassHeartCount is at least 1.
                        if (GlassHeartCount != 0)
                        {
                            // Increment current health by twice the broken heart count
                            Heal(2 * GlassHeartCount);
                            ItemManager.Instance.RemoveItems("GlassHeart", GlassHeartCount);
                            ItemManager.Instance.PickUpItem(itemBroken);

                            ItemManager.Instance.IncreaseItemCount("HalfHealthUp", GlassHeartCount-1);

                            // Trigger splash text a number of times equal to the increment count
                            for (int i = 0; i < GlassHeartCount; i++)
                            {
                                TriggerSplashText();
                            }

                            // Make sure currentHealth does not exceed maxHealth
                            if (currentHealth > maxHealth)
                            {
                                currentHealth = maxHealth;
                            }
                        }
                    }
                    else
                    {
                        Die();
                    }

                }

                
            }
        }
    }

    /// <summary>
    /// This is true only at exactly full health.
    /// </summary>
    public bool CheckHealth(){

        if (currentHealth == maxHealth){
            return true;
        }
        else{
            return false;
        }

    }

    public void HealToMax()
    {
        currentHealth = maxHealth;
        SavedStats.Instance.SetPlayerHealth(currentHealth);
    }

    /// <summary>
    /// There is no cap here; the Update clamp brings any overflow down to maxHealth on the next
    /// frame.
    /// </summary>
    public void Heal(int healedHealth)
    {

        currentHealth += healedHealth;
        SavedStats.Instance.SetPlayerHealth(currentHealth);
    }

    /// <summary>
    /// CurseableItems and CursedItems are parallel arrays: the item at index i becomes
    /// CursedItems[i] with the same count. The items are iterated from a copy because the loop
    /// changes the inventory.
    /// </summary>
    private void CurseAll(){
        var items = new Dictionary<string, int>(ItemManager.Instance.GetAllItems());

        foreach (var kvp in items)
        {
            string itemName = kvp.Key;
            int itemCount = kvp.Value;
            isCursed = false;

            // Iterate over the CurseableItems array
            for (int i = 0; i < CurseableItems.Length; i++)
            {
                // If the current itemName is found in the CurseableItems array
                if (itemName == CurseableItems[i])
                {
                    ItemManager.Instance.RemoveItems(itemName, itemCount);
                    ItemManager.Instance.IncreaseItemCount(CursedItems[i], itemCount);
                    isCursed = true;
                    break; // Break out of the inner loop since the item is found and processed
                }
            }
        }
    }

    private void Die()
    {
    ItemManager.Instance.ClearAllItems();
        Debug.Log("Player has died!");
        // The large value is clamped to maxHealth after the reload, so the respawned player starts
        // at full health.
        SavedStats.Instance.SetPlayerHealth(999999999);
        ReloadScene();
    }

        public int GetCurrentHealth()
    {
        return currentHealth;
    }


    private void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public int GetMaxHealth()
    {
        return maxHealth;
    }

    public void StartRage()
{
    string Rage = "Rage";
    int RageCount = ItemManager.Instance.GetItemCount(Rage);
    // For example, 2 Rage items give 3 + 2 = 5 seconds of rage.
    rage = 3 + RageCount; // 3 seconds
}

    public float GetRage()
    {
        return rage;
    }

public void AddRage()
{
    string Rage = "Rage";
    int RageCount = ItemManager.Instance.GetItemCount(Rage);
    rage = rage + RageCount;
}

/// <summary>
/// Rage counts down once a second while this component is active and stays at or above zero.
/// </summary>
IEnumerator RageTimer()
{
    while (true)
    {
        yield return new WaitForSeconds(1f);
        rage -= 1;

        if (rage < 0){
            rage = 0;
        }
    }
}




    private void Cactus()
    {
        string lego = "LEGO";
        int legoCount = ItemManager.Instance.GetItemCount(lego);
        if (legoCount != 0)
        {
            // Increase the cactus size multiplier based on the item count
            cactusSizeMultiplier = 1f + (0.1f * legoCount); // Increase by 10% for each LEGO

            // Instantiate cactus prefab at player's position
            GameObject spawnedCactus = Instantiate(cactusPrefab, transform.position, Quaternion.identity);

            // Scale the size of the spawned cactus
            spawnedCactus.transform.localScale *= cactusSizeMultiplier;
        }
    }
    
    void SetColor(SpriteRenderer graphic, Color newColor) {
        graphic.color = newColor;
    }

    private void TriggerSplashText()
    {

        Instantiate(splashTextPrefab, transform.position, Quaternion.identity);


        // SplashText shows its messages from a shared queue; the spawned instance is never used
        // here.
        SplashText.EnqueueSplashText(displayNameBroken, descriptionBroken, displaySpriteBroken);
    }

    private void Meteorite()
    {
        string meteoriteitem = "Meteorite";
        int meteoriteitemCount = ItemManager.Instance.GetItemCount(meteoriteitem);
        if (meteoriteitemCount != 0)
        {
            // Spawn the meteorite and scatter it around the player
            for (int i = 0; i < meteoriteitemCount; i++)
            {
                // Generate random offset for scattering
                Vector3 scatterOffset = new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), 0f);

                // Spawn meteorite at player's position with random offset
                Instantiate(meteoritePrefab, (transform.position + scatterOffset), Quaternion.identity);
            }
        }
    }

    private void MindShield(){

        string mindshield = "Peace";
        int mindshieldCount = ItemManager.Instance.GetItemCount(mindshield);

        string rageItem = "Rage";
        int ragecount = ItemManager.Instance.GetItemCount(rageItem);

        if (mindshieldCount != 0)
        {
            // Spawn the shield on the player unless rage items are held
            if(ragecount >= 1){
                return;
            }
            Instantiate(mindShieldPrefab, PlayerObject.position, PlayerObject.rotation);

        }



    }

}
