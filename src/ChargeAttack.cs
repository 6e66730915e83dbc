/*
 * Holding the left mouse button builds up a charge that a spawned charge bar shows, and letting go
 * once the charge reaches its limit spawns a sword prefab turned toward the cursor. Every frame,
 * Update rebuilds the sword damage and the charge limit from item counts in ItemManager, then
 * passes the charge and the limit to the bar through its Charge and MaxCharge fields. Letting go
 * destroys the bar and resets the charge to zero. SpawnPrefab aims spawnTransform at the mouse,
 * makes the sword its child, scales it by bread items and schedules its removal.
 */
using UnityEngine;

public class ChargeAttack : MonoBehaviour
{
    public float maxChargeTime = 1f;
    private float chargeTime;
    public GameObject sword;
    public float destroyDelay = 5f; // Delay before destroying the instantiated object
    private float SwordDamage;
    private Camera mainCamera;
    public Transform spawnTransform;
    private float swordSizeMultiplier;
    
    public GameObject ChargeBar;
    public GameObject ChargeBarSpawn;
    private GameObject CurrentChargeBar;
    private ChargeBarScript chargeBarScript;

    private void Start()
    {
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        chargeTime = 0f;
    }

    private void Update()
    {
        string DamageUpItem = "DamageUp";
        int DamageUpCount = ItemManager.Instance.GetItemCount(DamageUpItem);
        string CursedDamageItem = "CursedDamage";
        int CursedDamageCount = ItemManager.Instance.GetItemCount(CursedDamageItem);
        string NukeJuiceItem = "NukeJuice";
        int NukeJuiceCount = ItemManager.Instance.GetItemCount(NukeJuiceItem);
        string CorruptAmethistItem = "Corrupt Amethist";
        int CorruptAmethistCount = ItemManager.Instance.GetItemCount(CorruptAmethistItem);
        string AmethistSlimeItem = "Amethist Slime";
        int AmethistSlimeCount = ItemManager.Instance.GetItemCount(AmethistSlimeItem);

        // SwordDamage is only used here to work out the charge limit. For example, base 3 with one
        // DamageUp and one CursedDamage gives 3 + 1 + 2 = 6.
        SwordDamage = 3f + DamageUpCount + (CursedDamageCount * 2f) - (NukeJuiceCount * 1f) - (CorruptAmethistCount * 1f) + (AmethistSlimeCount * 2);
        // The limit is damage divided by 3, rounded to one decimal, minus 0.3 seconds for each
        // Coffee. Damage 6 gives 2.0 s, or 1.7 s with one Coffee, and the base damage of 3 gives
        // 1.0 s.
        maxChargeTime = Mathf.Round((SwordDamage/3) * 10f) / 10f - 0.3f * ItemManager.Instance.GetItemCount("Coffee");

        if (Input.GetMouseButton(0))
        {
            chargeTime += Time.deltaTime;
            

            // Destroying the bar on release makes this reference compare equal to null, so each
            // new press makes a fresh bar. That bar reads the limit as it stands at that moment.
            if (CurrentChargeBar == null)
            {
                CurrentChargeBar = Instantiate(ChargeBar, ChargeBarSpawn.transform.position, Quaternion.identity);
                CurrentChargeBar.transform.parent = ChargeBarSpawn.transform;
                chargeBarScript = CurrentChargeBar.GetComponent<ChargeBarScript>();
                chargeBarScript.MaxCharge = maxChargeTime;
            }
        
            if (chargeBarScript != null)
            {
                chargeBarScript.Charge = chargeTime;
               
            }

        
            // Clamping holds the charge exactly at the limit, so the bar stops at full and the
            // release check below still passes.
            if (chargeTime >= maxChargeTime)
            {
                chargeTime = maxChargeTime;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            
            if (CurrentChargeBar != null)
            {
                Destroy(CurrentChargeBar);
            }

            // Only a full charge spawns a sword; an early release just throws the charge away.
            if (chargeTime >= maxChargeTime)
            {
                SpawnPrefab();
            }
            chargeTime = 0f;
        }

       
        
    }

    private void SpawnPrefab()
    {
        // Nothing spawns if the prefab or spawn point is unset, or if the camera is disabled.
        if (sword != null && spawnTransform != null && mainCamera.enabled)
        {
            Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 lookDirection = (mousePosition - spawnTransform.position).normalized;
            
            // Atan2 gives the angle from the +x axis, and taking away 90 degrees lines the
            // prefab's up axis with the aim. A cursor straight to the right gives 0, which becomes
            // -90.
            float rotationAngle = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg;
            
            rotationAngle -= 90f;

            
            spawnTransform.rotation = Quaternion.Euler(0f, 0f, rotationAngle);

            
            GameObject spawnedObject = Instantiate(sword, spawnTransform.position, spawnTransform.rotation);
            

            string itemName = "Baguette"; 
            int itemCount = ItemManager.Instance.GetItemCount(itemName);
            string itemName2 = "Croissant"; 
            int itemCount2 = ItemManager.Instance.GetItemCount(itemName2);
            // For example, 2 Baguette and 1 Croissant give 1 + 0.2 + 0.3 = 1.5.
            swordSizeMultiplier = 1 + 0.1f * itemCount + 0.3f * itemCount2;
           
            // As a child of spawnTransform, the sword keeps following and turning with it
            // afterwards. The scale multiplies the prefab's local scale.
            spawnedObject.transform.parent = spawnTransform;
            spawnedObject.transform.localScale *= swordSizeMultiplier;
            spawnedObject.SetActive(true);

            // The sword is removed destroyDelay seconds after it spawns, whether or not it hit
            // anything.
            Destroy(spawnedObject, destroyDelay);
        }
    }
}
