using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetStage : MonoBehaviour
{
    public float resetHoldTime = 5f; // Time required to hold the R key in seconds
    private float currentHoldTime = 0f;

    void Update()
    {
        // Check if the R key is held down
        if (Input.GetKey(KeyCode.R))
        {
            currentHoldTime += Time.deltaTime;

        // Check if the hold time exceeds the reset threshold
            if (currentHoldTime >= resetHoldTime)
            {
                ResetStageAction();
            }
        }
        else
        {
            // Reset the hold timer if the R key is released
            currentHoldTime = 0f;
        }
    }

    void ResetStageAction()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
