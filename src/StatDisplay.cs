/*
 * Recomputes the player's stats every frame from item counts and the player's components, then
 * writes them into five text fields. When no object tagged Player exists, the texts are left
 * unchanged.
 */
using UnityEngine;
using TMPro;

public class StatDisplay : MonoBehaviour
{
    public TextMeshProUGUI DamageText;
    public TextMeshProUGUI SpeedText;
    public TextMeshProUGUI AttackSpeedText;
    public TextMeshProUGUI DashSpeedText;
    public TextMeshProUGUI CooldownText;


    float damage;
    float speed;
    float attackSpeed;
    float dashSpeed;
    float cooldown;

    GameObject player;
    
    void Update()
{
    // Looked up every frame, so a player object that appears later is still found.
    player = GameObject.FindGameObjectWithTag("Player");

    if (player != null)
    {
        string item1 = "DamageUp";
        int count1 = ItemManager.Instance.GetItemCount(item1);

        string item2 = "CursedDamage";
        int count2 = ItemManager.Instance.GetItemCount(item2);

        string item3 = "NukeJuice";
        int count3 = ItemManager.Instance.GetItemCount(item3);

        string item4 = "Corrupt Amethist";
        int count4 = ItemManager.Instance.GetItemCount(item4);

        string item5 = "Amethist Slime";
        int count5 = ItemManager.Instance.GetItemCount(item5);

        // Example: 2 DamageUp and 1 CursedDamage give 3 + 2 + 2 = 7, and with 2 Croissants that
        // becomes 7 × 1.5 × 2 = 21.
        damage = 3 + count1 + (count2 * 2) - (count3 * 1) - (count4 * 1) + (count5 * 2);
        if(ItemManager.Instance.GetItemCount("Croissant") >= 1){
            damage = (((damage)*1.5f)) * (ItemManager.Instance.GetItemCount("Croissant") );
        }
        // As on the sword, every hit deals at least 1.
        if (damage < 1)
        {
            damage = 1;
        }
        speed = player.GetComponent<control>().runSpeed;
        if(ItemManager.Instance.GetItemCount("Croissant") >= 1){
            // With a Croissant, the attack speed shown is ChargeAttack's maxChargeTime; otherwise
            // it is SwordControl's spawnCooldown.
            attackSpeed = player.transform.Find("SwordPoint").GetComponent<ChargeAttack>().maxChargeTime;
        }
        else{
            attackSpeed = player.transform.Find("SwordPoint").GetComponent<SwordControl>().spawnCooldown;
        }
        
        dashSpeed = player.GetComponent<PlayerDash>().GetDashDistance();
        cooldown = player.GetComponent<PlayerDash>().dashCooldown;

        UpdateStatUI(damage, speed, attackSpeed, dashSpeed, cooldown);
    }
}

    void UpdateStatUI(float damage, float speed, float attackSpeed, float dashSpeed, float cooldown)
    {
        DamageText.text = $"{damage}";
        SpeedText.text = $"{speed}";
        AttackSpeedText.text = $"{attackSpeed}";
        DashSpeedText.text = $"{dashSpeed}";
        // Cooldown gets an S suffix; the other values are shown as raw numbers.
        CooldownText.text = $"{cooldown} S";


    }
}
