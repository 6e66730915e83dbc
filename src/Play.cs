/*
 * Starts a run by loading the named scene, then clearing items, setting health to 6 and resetting
 * splash text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Play : MonoBehaviour
{


    public string stageToLoad;

    public void PlayGame()
    {

        SceneManager.LoadScene(stageToLoad);
        ItemManager.Instance.ClearAllItems();
        SavedStats.Instance.SetPlayerHealth(6);
        SplashText.ResetSplashQueue();

    }
}
