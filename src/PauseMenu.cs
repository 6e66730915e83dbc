using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public GameObject pauseCanvas;  // Reference to the Pause Canvas GameObject
    public GameObject CurseUI;
    private void Start()
    {
        // Initialize the pause canvas to be hidden at the start
        if (pauseCanvas != null)
        {
            pauseCanvas.SetActive(false);
        }
    }

    private void Update()
    {
        // Check if the Esc key is pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePauseMenu();  // Toggle the visibility of the pause menu
        }
        // The dash is disabled while paused; with no dash in the scene the method returns here, so
        // the sword below is left untouched.
        PlayerDash playerDash = FindObjectOfType<PlayerDash>();

        if(playerDash == null){
            return;
        }

        if(isPaused()){
            playerDash.enabled = false;
        }else{
            playerDash.enabled = true;
        }

        SwordControl swordControl = FindObjectOfType<SwordControl>();

        // This assumes a SwordControl exists whenever a PlayerDash does; it is looked up every
        // frame. Out of pause, SwordStyle decides whether the sword is on.
        if(isPaused()){
            swordControl.enabled = false;
        }

        

    }

    /// <summary>
    /// Before opening, the map view is switched back to the main camera. Time stops only while the
    /// canvas is showing, and the curse panel is hidden on every toggle.
    /// </summary>
    public void TogglePauseMenu()
    {
        // Toggle the visibility of the pause canvas
        if (pauseCanvas != null)
        {
            MapToggle mapToggle = FindObjectOfType<MapToggle>();
            if (!mapToggle.isMainOn())
            {
                mapToggle.SwitchCameras();
            }
            pauseCanvas.SetActive(!pauseCanvas.activeSelf);
            CurseUI.SetActive(false);
            CurseUI.GetComponent<CursedUIScript>().UpdateButtons();
            // The time scale is read from the new canvas state, so it stays correct however many
            // times the menu is toggled.
            Time.timeScale = pauseCanvas.activeSelf ? 0f : 1f;
        }
        else
        {
            Debug.LogError("Pause canvas not assigned!");
        }
    }

    /// <summary>
    /// This needs pauseCanvas assigned; unlike the toggle, there is no null check here.
    /// </summary>
    public bool isPaused()
    {
        return pauseCanvas.activeSelf;
    }
}
