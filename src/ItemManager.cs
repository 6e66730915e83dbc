using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The held items, item name to count. Only the first instance is kept and lives across scene
/// loads; later copies are destroyed in Awake.
/// </summary>
public class ItemManager : MonoBehaviour
{
    public static ItemManager Instance;

    private Dictionary<string, int> items = new Dictionary<string, int>();

    void Awake() {
         if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else{
            Destroy(gameObject);
        }
    }

    public int GetItemCount(string itemName)
    {
        int count;
        return items.TryGetValue(itemName, out count) ? count : 0;
    }

    public void PickUpItem(Item item)
    {
        IncreaseItemCount(item.itemName, 1);
    }

    /// <summary>
    /// An item whose count falls to zero or below is no longer held.
    /// </summary>
    public void IncreaseItemCount(string itemName, int amount)
    {
        int count = GetItemCount(itemName) + amount;
        if (count > 0)
        {
            items[itemName] = count;
        }
        else
        {
            items.Remove(itemName);
        }
    }

    public void RemoveItems(string itemName, int amount)
    {
        IncreaseItemCount(itemName, -amount);
    }

    public void ClearAllItems()
    {
        items.Clear();
    }

    public Dictionary<string, int> GetAllItems()
    {
        return items;
    }
}
