using UnityEngine;
using TMPro;

/// <summary>
/// Shows how many keys the player holds. Keys are the item "Key", so they are picked up and
/// cleared like any other item.
/// </summary>
public class KeyDisplay : MonoBehaviour
{
    public static KeyDisplay Instance;
    public TMP_Text KeyText;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        KeyText.text = ItemManager.Instance.GetItemCount("Key").ToString();
    }

    public bool HasKey(int amount)
    {
        return ItemManager.Instance.GetItemCount("Key") >= amount;
    }

    public void UseKeys(int amount)
    {
        ItemManager.Instance.RemoveItems("Key", amount);
    }
}
