/*
 * Holds one item's name as serializable data, so it can be edited in the Inspector inside another
 * component.
 */
using UnityEngine;


[System.Serializable]
public class Item
{
    public string itemName;

}
