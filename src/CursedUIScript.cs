/*
 * Builds one curse button for each item held in ItemManager whose name appears in CurseableItems,
 * laid out in rows of nine. Start builds the buttons, and they are built again in the first Update
 * after UpdateButtons clears the Updated flag. ClearItems destroys the old set before each build.
 * CurseableItems and ItemSprites are parallel arrays: the sprite at the matching name's index goes
 * to the button.
 */
using System.Collections.Generic;
using UnityEngine;

public class CursedUIScript : MonoBehaviour
{
    private ItemManager itemManager;
    public GameObject itemButtonPrefab;
    public string[] CurseableItems;
    public Sprite[] ItemSprites;
    public GameObject ButtonParent;
    private List<GameObject> ItemButtons = new List<GameObject>();
    public float itemSpacing = 70f;
    /// <summary>
    /// It starts false, so the first Update rebuilds once more after Start.
    /// </summary>
    private bool Updated;
    // Start is called before the first frame update
    void Start()
    {
     itemManager = ItemManager.Instance;   
     ClearItems();
        CreateButtons();
    }

    // Update is called once per frame
    void Update()
    {
        if (Updated == false)
        {
        ClearItems();

        CreateButtons();

        Updated = true;
        }
       
    }

    private void ClearItems()
    {
       foreach (GameObject button in ItemButtons)
        {
            Destroy(button);
        }
       ItemButtons.Clear();
    }

    private void CreateButtons()
    { int i = 0;
        foreach (KeyValuePair<string, int> itemEntry in itemManager.GetAllItems())
        {
            string itemName = itemEntry.Key;
            bool isCurseable = false;
        for (int j = 0; j < CurseableItems.Length; j++)
        {
            if (itemName == CurseableItems[j])
            {
 
                isCurseable = true;
            break;
        }

        }

            if (isCurseable == true)
            {
                GameObject itemButton = Instantiate(itemButtonPrefab, ButtonParent.transform);
            ItemButtons.Add(itemButton);
            // The column is i mod 9 along x and the row steps down by itemSpacing. With i = 10 and
            // spacing 70, the button sits at (70, -70). Buttons from index 27 on keep the position
            // they were created with.
            if (i < 9)
            {
                float verticalPosition = i * itemSpacing;
                itemButton.transform.localPosition = new Vector3(verticalPosition, 0f, 0f);
            }
            else if (i >= 9 && i < 18)
            {
                float verticalPosition = (i - 9) * itemSpacing;
                float horizontalPosition = (1) * itemSpacing;
                itemButton.transform.localPosition = new Vector3(verticalPosition, -horizontalPosition, 0f);
            }
            else if (i >= 18 && i < 27)
            {
                float verticalPosition = (i - 18) * itemSpacing;
                float horizontalPosition = (2) * itemSpacing;
                itemButton.transform.localPosition = new Vector3(verticalPosition, -horizontalPosition, 0f);
            }
                
                // This looks up the matching index again to choose the sprite that pairs with the
                // name.
                for (int j = 0; j < CurseableItems.Length; j++)
                {
                    if (itemName == CurseableItems[j])
                {
                    
                    itemButton.GetComponent<CurseButton>().assignSprite(ItemSprites[j], itemName);
                    break;
                }

                }
            i++;
            }
            
        }


    }
    public void UpdateButtons()
    {
        // This only sets a flag; the rebuild happens in the next Update, which runs only while
        // this object is active.
        Updated = false;
    }
}
