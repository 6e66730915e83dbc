/*
 * Follows the Player-tagged object every frame and destroys itself after timeUntillDestroy seconds
 * plus one second per Peace item. With a base of 3 and 2 Peace, it lasts 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForcefieldBehaviour : MonoBehaviour
{
    private Transform player;
    public int timeUntillDestroy = 3;





    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine(DestroyInXSeconds());
        
    }

    void Update()
    {
      

        
        transform.position = player.position;

    }

    private IEnumerator DestroyInXSeconds()
    {
        string itemName = "Peace"; 
        int itemCount = ItemManager.Instance.GetItemCount(itemName);
        // The Peace count is read once when the coroutine starts, so items picked up later don't
        // make it last longer.
        int TrueTime = timeUntillDestroy + itemCount;
        yield return new WaitForSeconds(TrueTime);
        Destroy(gameObject);
        yield return null;
    }
}
