/*
 * Acts as one button in the curse menu, tied to an item name that assignSprite sets. A click
 * closes the menu, unpauses time and removes one of that item. It then has the Cursed shrine spawn
 * the cursed version and count the use, and flags the menu to rebuild its buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CurseButton : MonoBehaviour
{
    private string AssignedItemName;
    
    public Image spriteToSet;
    private ItemManager itemManager;
    private GameObject CurseUi;
    private GameObject cursedShrine;

    private void Start()
    {
        Debug.Log("Start");
        GameObject MainCam = GameObject.Find("Main Camera");
        // Transform.Find also finds inactive children, so the menu is found even while it is
        // hidden.
        CurseUi = MainCam.transform.Find("CursedUI").gameObject;
        cursedShrine = GameObject.FindGameObjectWithTag("Cursed shrine");
        itemManager = ItemManager.Instance;
    }

    public void CurseClick()
    {
        Debug.Log("Clicked!");
        CurseUi.SetActive(false);
        Time.timeScale = 1f;
        // AssignedItemName stays null until assignSprite runs; CursedUIScript calls it right after
        // creating the button.
        itemManager.RemoveItems(AssignedItemName, 1);
        cursedShrine.GetComponent<Interactable>().CreateCurse(AssignedItemName);
        cursedShrine.GetComponent<Interactable>().DidCurse();
        CurseUi.GetComponent<CursedUIScript>().UpdateButtons();
    }
    public void assignSprite(Sprite spriteAssign, string assign)
    {
        spriteToSet.sprite = spriteAssign;
        AssignedItemName = assign;

        
    }



}
