/*
 * Keeps a single persistent object that holds the player's health between scenes; any later copy
 * destroys itself in Awake, and health starts at 6.
 */
using UnityEngine;

public class SavedStats : MonoBehaviour
{
    public static SavedStats Instance;

    private int playerHealth = 6;


    void Awake() {
         if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else{
            Destroy(gameObject);
        }
    }

    public int GetPlayerHealth()
    {
        return playerHealth;
    }

    public void SetPlayerHealth(int health)
    {
        playerHealth = health;
    }
}
