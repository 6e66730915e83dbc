/*
 * One component serves several world objects and picks its behaviour in Interact by the object's
 * tag. Boss doors and chests spend keys from KeyDisplay, health shrines heal the player to full
 * once, and cursed shrines pause the game and open the curse menu. In the curse flow, StartCurse
 * opens CursedUI, then CurseButton calls CreateCurse to spawn the cursed item paired by index with
 * the chosen name. CurseButton also calls DidCurse, which counts the uses up to three. Finished
 * actions tell the EAppear prompt to stop showing. SpawnRandomItem picks a rarity, then a prefab
 * from that tier.
 */
using UnityEngine;
using TMPro;

public class Interactable : MonoBehaviour
{
    /// <summary>
    /// Boss doors and chests both use this count.
    /// </summary>
    public int keysRequired = 3;
    private bool hasHealed = false;
    private bool hasOpened = false;
    public Animator animator;
    public string Text = "The boss awaits...";
    public TextMeshPro TextToChange;
    public GameObject[] commonItems;
    public GameObject[] rareItems;
    public GameObject[] legendaryItems;
    public GameObject itemSpawn;
    public string[] CurseableItems;
    public GameObject[] CursedItems;
    private ItemManager itemManager;
    public GameObject TheE;
    private EAppear eAppear;
    /// <summary>
    /// This counts the curses done at this shrine; it starts at 0.
    /// </summary>
    private int HasCursed;


    private void Start()
    {
        if (animator == null)
        {   
        animator = GetComponent<Animator>();
        }
        itemManager = ItemManager.Instance;
        eAppear = TheE.GetComponent<EAppear>();
    }

    public void Interact()
    {   //checks if this is a boss door
        if (gameObject.CompareTag("BossDoor"))
        {
            // Both not having enough keys and an already opened door end in the same log message.
            if (KeyDisplay.Instance.HasKey(keysRequired) && !hasOpened)
            {
                KeyDisplay.Instance.UseKeys(keysRequired);
                OpenDoor();
            }
            else
            {
                Debug.Log("Not enough keys to open the door!");
            }
        }   
        //checks if this is a healing fountain
        if (gameObject.CompareTag("HealthShrine") && !hasHealed && FindObjectOfType<PlayerHealth>().CheckHealth() != true)
        {
            // The heal happens once per shrine, and hasHealed is set only when a PlayerHealth is
            // found.
            HealPlayerToMax();
            eAppear.CantE();
        }
        //Checks if this is a chest requiring keys
        if (gameObject.CompareTag("Chest") && KeyDisplay.Instance.HasKey(keysRequired) && !hasOpened)
        {
           // The keys are spent before the chest animation, and hasOpened stops the chest from
           // being opened again.
           KeyDisplay.Instance.UseKeys(keysRequired);
           animator.SetTrigger("OpenChest");
           hasOpened = true;
           eAppear.CantE();
        }
        //Check if this is a cursed fountain
        if (gameObject.CompareTag("Cursed shrine"))
        {
           // A cursed shrine needs no keys; StartCurse itself limits how often it can be used.
           StartCurse();
        }
    }

    private void OpenDoor()
    {
        Debug.Log("Door opened!");
        animator.SetTrigger("Open");
        TextToChange.text = Text;
        eAppear.CantE();
        hasOpened = true;
    }

    private void HealPlayerToMax()
    {
        
        PlayerHealth playerHealth = FindObjectOfType<PlayerHealth>();
        if (playerHealth != null)
        {
            playerHealth.HealToMax();
            hasHealed = true;
        }
        else
        {
            Debug.LogError("PlayerHealth script not found.");
        }
    }

    public void SpawnRandomItem()
    {
        
        float commonChance = 0.6f; 
        float rareChance = 0.3f;  
        float legendaryChance = 0.1f; 

        // Random.value runs from 0 to 1, 1 included. For example, 0.75 falls in Rare (0.6 to 0.9)
        // and 0.95 in Legendary. The last else catches values at or just below the top that the
        // float sum of the chances doesn't cover.
        float randomValue = Random.value;
        string selectedRarity;

        if (randomValue < commonChance)
        {
            selectedRarity = "Common";
        }
        else if (randomValue < commonChance + rareChance)
        {
            selectedRarity = "Rare";
        }
        else if (randomValue < commonChance + rareChance + legendaryChance)
        {
            selectedRarity = "Legendary";
        }
        else
        {
            selectedRarity = "Common"; // Default to common if probabilities don't add up
        }

        GameObject selectedPrefab;

        switch (selectedRarity)
        {
            case "Common":
                // The int form of Random.Range leaves out the upper bound, so it picks any index
                // from 0 to Length - 1.
                selectedPrefab = commonItems[Random.Range(0, commonItems.Length)];
                break;
            case "Rare":
                selectedPrefab = rareItems[Random.Range(0, rareItems.Length)];
                break;
            case "Legendary":
                selectedPrefab = legendaryItems[Random.Range(0, legendaryItems.Length)];
                break;
            default:
                selectedPrefab = null;
                break;
        }

        if (selectedPrefab != null)
        {
            Instantiate(selectedPrefab, transform.position, Quaternion.identity);
        }

    }

    private void StartCurse()
    {
        // This only opens the menu; the count goes up in DidCurse once an item has actually been
        // chosen.
        if (HasCursed < 3)
        {
        GameObject MainCam = GameObject.Find("Main Camera");
         GameObject CurseUi = MainCam.transform.Find("CursedUI").gameObject;
        CurseUi.SetActive(true);
        // A timeScale of 0 freezes gameplay until CurseButton or CloseUI sets it back to 1.
        Time.timeScale = 0f;

        
         
     
                  
        }
       
    }
    public void DidCurse()
    {
        
        HasCursed++;
        // The check is for exactly 3, so the prompt is switched off on the third curse.
        if (HasCursed == 3)
        {
            eAppear.CantE();
        }
        
        
    }
    public void CreateCurse(string item)
    {
        // CurseableItems and CursedItems are parallel. The loop doesn't break, so a name listed
        // more than once spawns one item for each match.
        for (int i = 0; i < CurseableItems.Length; i++)
        {
            if (item == CurseableItems[i])
            {

                Instantiate(CursedItems[i], itemSpawn.transform.position, Quaternion.identity);

            }
        }
    }
}
