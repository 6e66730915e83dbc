using System.Collections.Generic;
using UnityEngine;

public class ItemInventory : MonoBehaviour
{
    private ItemManager itemManager;
    public GameObject itemThumbnailPrefab;
    private List<GameObject> itemThumbnails = new List<GameObject>();
    public Sprite[] ItemSprites;
    public string[] Items;
    public float itemSpacing = 70f;
    public GameObject ThumbnailParent;


    void Start()
    {
    itemManager = ItemManager.Instance;
    }

  
    /// <summary>
    /// Thumbnails are destroyed and rebuilt every frame, so counts are always current.
    /// </summary>
    void Update()
    {
        ClearItems();
        DisplayItems();
    }

    void ClearItems()

    {

        foreach (GameObject thumbnail in itemThumbnails)
        {
            Destroy(thumbnail);
        }
        itemThumbnails.Clear();
    }

    void DisplayItems()
    {
        int i = 0;
        foreach (KeyValuePair<string, int> itemEntry in itemManager.GetAllItems())
        {
            
            string itemName = itemEntry.Key;
            int itemCount = itemEntry.Value;
            // creates new instance for every collected item
            GameObject itemThumbnail = Instantiate(itemThumbnailPrefab, ThumbnailParent.transform);
            itemThumbnails.Add(itemThumbnail);
            // if there are less than 9 items display thumbnails in one row
            if (i < 9)
            {
                float verticalPosition = i * itemSpacing;
                itemThumbnail.transform.localPosition = new Vector3(verticalPosition, 0f, 0f);
            }
            // if there are 9-18 Items display in two rows
            else if (i >= 9 && i < 18)
            {
                float verticalPosition = (i - 9) * itemSpacing;
                float horizontalPosition = (1) * itemSpacing;
                itemThumbnail.transform.localPosition = new Vector3(verticalPosition, -horizontalPosition, 0f);
            }
            // if there are more than 18 Items display in three rows
            else if (i >= 18 && i < 27)
            {
                float verticalPosition = (i - 18) * itemSpacing;
                float horizontalPosition = (2) * itemSpacing;
                itemThumbnail.transform.localPosition = new Vector3(verticalPosition, -horizontalPosition, 0f);
            }
                // Find the matching sprite for the item name
                for (int j = 0; j < Items.Length; j++)
                {
                    if (itemName == Items[j])
                {
                    // Set the sprite and current amount for the item
                    itemThumbnail.GetComponent<DisplayAssign>().SetDisplay(ItemSprites[j], itemCount);
                    break;
                }

                }
            // Go to the next Item
            i++;
            

                        
        }

            
    }
}
