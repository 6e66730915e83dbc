/*
 * Hides the given UI, sets time back to normal speed and marks its CursedUIScript to rebuild its
 * buttons.
 */
using UnityEngine;

public class CloseUI : MonoBehaviour
{
    public GameObject UI;
    public void CloseUI_NOW()
    {
        UI.SetActive(false);
        Time.timeScale = 1f;
        UI.GetComponent<CursedUIScript>().UpdateButtons();
       
    }
}
