/*
 * Gives the player a rotating shield while at least one Ruler item is held. Update creates the
 * shield when none exists and creation is allowed. Each frame it keeps the shield on the player,
 * rotates it from the raw movement input, swaps its sprite by remaining durability, and destroys
 * it at zero. RepairShield restores full durability after a quiet spell, and EnableShield allows a
 * new shield after ShieldCreationDelay. CurrentShield is static, so all instances share one
 * shield.
 */
using UnityEngine;
using System.Collections;

public class RulerBackshield : MonoBehaviour
{
    public GameObject backShield;
    public float maxDurability = 5f;
    /// <summary>
    /// Static, so a shield made by any instance blocks creation in every other instance.
    /// </summary>
    private static GameObject CurrentShield;
    /// <summary>
    /// Set false on creation and set true again by EnableShield once the delay after a break has
    /// passed.
    /// </summary>
    private bool CreateShield = true;
    private float horizontal;
    private float vertical;
    public GameObject player;
    public float shieldDurability;
    /// <summary>
    /// Durability seen at the previous repair check, used to tell whether the shield took damage in
    /// between.
    /// </summary>
    private float RecordedShieldDurability;
    public float maxDurabilityReal;
    private float ShieldCreationDelay;

    public float repairCounter;

    public Sprite crackedSprite;
    public Sprite brokenSprite;
    public Sprite NormalSprite;

    void Update()
    {

        // Keeps the delay at 3 seconds or more; with 9 or more Rulers the formula below would give
        // 2 or less.
        if(ShieldCreationDelay < 3f){
            ShieldCreationDelay = 3f;
        }

        if (ItemManager.Instance.GetItemCount("Ruler") > 0 && CurrentShield == null && CreateShield == true)
        {
            int count = ItemManager.Instance.GetItemCount("Ruler");
            // Example: 2 Rulers give a durability of 9 and a delay of 9 seconds.
            maxDurabilityReal = maxDurability + 2 * count;
            ShieldCreationDelay = 11f - 1f * count;
            GameObject shield = Instantiate(backShield, transform.position, transform.rotation);
            shield.transform.parent = transform;
            CurrentShield = shield;
            shieldDurability = maxDurabilityReal;
            CreateShield = false;
            // Call the method as a coroutine
            StopCoroutine(RepairShield());
            // Starts the once-per-second repair loop for the new shield.
            StartCoroutine(RepairShield());
        }


        if (CurrentShield != null)
        {
            CurrentShield.transform.position = player.transform.position;
            horizontal = Input.GetAxisRaw("Horizontal");
            vertical = Input.GetAxisRaw("Vertical");

            // Diagonal rotations
            if (horizontal > 0 && vertical > 0)
            {
                // Diagonals are tested first, so up plus right gives -45 rather than falling into
                // the up case. Angles are about z, positive counterclockwise, with 0 for up.
                CurrentShield.transform.rotation = Quaternion.Euler(0f, 0f, -45f); // Up-right
            }
            else if (horizontal < 0 && vertical > 0)
            {
                CurrentShield.transform.rotation = Quaternion.Euler(0f, 0f, 45f); // Up-left
            }
            else if (horizontal > 0 && vertical < 0)
            {
                CurrentShield.transform.rotation = Quaternion.Euler(0f, 0f, -135f); // Down-right
            }
            else if (horizontal < 0 && vertical < 0)
            {
                CurrentShield.transform.rotation = Quaternion.Euler(0f, 0f, 135f); // Down-left
            }
            // Cardinal rotations
            else if (vertical > 0)
            {
                CurrentShield.transform.rotation = Quaternion.Euler(0f, 0f, 0f); // Up
            }
            else if (vertical < 0)
            {
                CurrentShield.transform.rotation = Quaternion.Euler(0f, 0f, 180f); // Down
            }
            else if (horizontal > 0)
            {
                CurrentShield.transform.rotation = Quaternion.Euler(0f, 0f, -90f); // Right
            }
            else if (horizontal < 0)
            {
                CurrentShield.transform.rotation = Quaternion.Euler(0f, 0f, 90f); // Left
            }

            //sprite changing 

            if(shieldDurability <= maxDurabilityReal/5f){

                // Thresholds: at a maximum of 9, a durability of 1.8 or less shows the broken
                // sprite and 4.5 or less shows the cracked one.
                SpriteRenderer spriteRenderer = CurrentShield.transform.Find("Sprite").GetComponent<SpriteRenderer>();
                spriteRenderer.sprite = brokenSprite;

            } else if(shieldDurability <= maxDurabilityReal/2f){

                SpriteRenderer spriteRenderer = CurrentShield.transform.Find("Sprite").GetComponent<SpriteRenderer>();
                spriteRenderer.sprite = crackedSprite;


            } else {

                SpriteRenderer spriteRenderer = CurrentShield.transform.Find("Sprite").GetComponent<SpriteRenderer>();
                spriteRenderer.sprite = NormalSprite;

            }
            


            if (shieldDurability <= 0)
            {
                // Clearing the static reference lets a new shield be made once EnableShield sets
                // CreateShield.
                Destroy(CurrentShield);
                CurrentShield = null;
                StartCoroutine(EnableShield());

            }
        }
    }

    /// <summary>
    /// Runs every second while a shield exists, restarting itself at the end. A second with no
    /// durability change adds one to repairCounter, and once the counter reaches half of
    /// ShieldCreationDelay the shield returns to full. Example: a 9 second delay needs 5 unchanged
    /// checks. Only a repair resets the counter.
    /// </summary>
    IEnumerator RepairShield()
    {
        if (CurrentShield != null)
        {
            yield return new WaitForSeconds(1f);

            if (shieldDurability < maxDurabilityReal)
            {
                if (RecordedShieldDurability != shieldDurability)
                {
                    RecordedShieldDurability = shieldDurability;
                }
                else
                {
                    repairCounter += 1;
                }

                if (repairCounter >= ShieldCreationDelay / 2)
                {
                    shieldDurability = maxDurabilityReal;
                    repairCounter = 0;
                }
            }

            StartCoroutine(RepairShield());

        }
    }

    /// <summary>
    /// Lets Update build a new shield after ShieldCreationDelay seconds.
    /// </summary>
    IEnumerator EnableShield()
    {
        yield return new WaitForSeconds(ShieldCreationDelay);
        CreateShield = true;
    }

    /// <summary>
    /// Update reacts to the new value on its next frame, either changing the sprite or destroying
    /// the shield.
    /// </summary>
    public void LowerDurability(int amount)
    {
        shieldDurability -= amount;
    }
}
