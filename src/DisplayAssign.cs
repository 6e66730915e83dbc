/*
 * Shows an item's sprite and its count as text; a count of 3 displays "X 3".
 */
using UnityEngine;
using TMPro;

public class DisplayAssign : MonoBehaviour
{
    public SpriteRenderer DisplayImage;
    public TMP_Text DisplayText;
    public void SetDisplay(Sprite sprite, int number)
    {
        DisplayImage.sprite = sprite;
        DisplayText.text = "X " + number.ToString();
    }
    
}
