/*
 * Gives an object hit points equal to the number of Shield items held at Start, and destroys
 * DestroyWhat once LowerDurability brings them to zero or below.
 */
using UnityEngine;

public class ShieldDestroy : MonoBehaviour
    {

        GameObject player;
        private int shieldDurability;
        public GameObject DestroyWhat;
        void Start()
        {
        shieldDurability = ItemManager.Instance.GetItemCount("Shield");
        }



    public void LowerDurability(int amount)
    {
        shieldDurability -= amount;
    }


    void Update()
    {

       if (shieldDurability <= 0)
        {
            Destroy(DestroyWhat);
        }

    }

    
}
