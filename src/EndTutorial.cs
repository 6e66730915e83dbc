/*
 * When the player enters this trigger, shows the loading screen found through the camera's
 * LoadingScreenFinder. After one second it loads stageToLoad and resets the run: items are
 * cleared, health is set to 6 and the splash queue is reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class EndTutorial : MonoBehaviour
{
    public string stageToLoad;
    private GameObject mainCamera;
    private GameObject LoadingScreen;

    private void Start()
    {
        mainCamera = GameObject.Find("Main Camera");
        LoadingScreen = mainCamera.GetComponent<LoadingScreenFinder>().loadingScreen;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            LoadingScreen.SetActive(true);
            LoadingScreen.GetComponent<Animator>().SetTrigger("Appear");
            StartCoroutine(LoadStage());
        }
    }

    private IEnumerator LoadStage()
    {
        // WaitForSeconds counts scaled time, so the wait stalls while timeScale is 0.
        yield return new WaitForSeconds(1f);
        // LoadScene finishes on a later frame, so the resets below still run in this coroutine.
        SceneManager.LoadScene(stageToLoad);
        ItemManager.Instance.ClearAllItems();
        SavedStats.Instance.SetPlayerHealth(6);
        SplashText.ResetSplashQueue();
    

    }
}
