/*
 * Each frame, holding any Croissant enables ChargeAttack and disables SwordControl, and holding
 * none does the reverse, so exactly one attack style is active.
 */
using UnityEngine;

public class SwordStyle : MonoBehaviour
{
    public SwordControl swordController;
    public ChargeAttack chargeAttack;
    // Update is called once per frame
    void Update()
    {
        string itemName = "Croissant";
        int currentCount = ItemManager.Instance.GetItemCount(itemName);
        if (currentCount > 0)
        {
            swordController.enabled = false;
            chargeAttack.enabled = true;
        }
        else
        {
            swordController.enabled = true;
            chargeAttack.enabled = false;
        }
    }
}
