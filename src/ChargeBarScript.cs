/*
 * Each frame, stretches the bar sprite to Charge/MaxCharge of 2.5 units wide and 0.2 high.
 * ChargeAttack writes both values.
 */
using UnityEngine;

public class ChargeBarScript : MonoBehaviour
{
    public GameObject ChargeBarSprite;
    public float MaxCharge;
    public float Charge;
    private void Update()
    {
        ChargeBarSprite.transform.localScale = new Vector3(Charge/MaxCharge * 2.5f, 0.2f, 1);
    }
}
