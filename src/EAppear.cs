/*
 * Each frame, checks a 4-unit circle around this object for a Player-tagged collider and sets the
 * animator's Appear bool to match. After CantE, the prompt never appears again, because nothing
 * sets canE back to true.
 */
using UnityEngine;

public class EAppear : MonoBehaviour
{
    private bool canE = true;
    public GameObject e;
    public Animator Eanim;

    private bool IsPlayerNear;

    private void Update()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 4f);

        IsPlayerNear = false;

        foreach (Collider2D collider in colliders)
        {
            // One player collider is enough, and with canE false the flag stays false even when
            // the player is close.
            if (collider.gameObject.tag == "Player" && canE)
            {
                IsPlayerNear = true;
                
            }
        }

        if (IsPlayerNear)
        {
            Eappear();
        }
        else
        {
            Edisappear();
        }
    }

    void Eappear()
    {
        Eanim.SetBool("Appear", true);
    }

    void Edisappear()
    {
        Eanim.SetBool("Appear", false);
    }
    public void CantE()
    {
        canE = false;
    }
}
