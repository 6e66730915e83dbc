using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each pillar keeps a matching icon on the map canvas and swaps its world sprite once it has been
/// used.
/// </summary>
public class PillarDisplay : MonoBehaviour
{
    public Image mapImagePrefab; // Reference to the map image prefab
    private Canvas mapCanvas; // Reference to the canvas
    public GameObject ObjSprite; // Reference to the object sprite
    public Sprite ActivePillar; // Reference to the sprite to display
    public Sprite DedPillar; // Reference to the sprite to display

    private bool isUsed;
    private Image mapImage; // Store the instantiated map image

    /// <summary>
    /// Both calls are needed: the map icon has to exist before DeletePillars hides it, otherwise
    /// mapImage is still null.
    /// </summary>
    private void Start()
    {
        // Find the canvas component from the map
        Camera mapCamera = GameObject.Find("Map").GetComponent<Camera>();
        CanvasFinder mapFinder = mapCamera.GetComponent<CanvasFinder>();
        mapCanvas = mapFinder.canvas.GetComponent<Canvas>();

        DisplayMapImage(); // Display the map image
        // Icons start hidden and appear only through ActivatePillar.
        DeletePillars(); // Hide the map image
    }

    public void DisplayMapImage()
    {
        // A used pillar never gets a new map icon.
        if(!isUsed){
            if (mapImagePrefab != null && mapCanvas != null)
        {
            // Instantiate the map image as a child of the canvas
            mapImage = Instantiate(mapImagePrefab, mapCanvas.transform);
            // Set the position of the instantiated image to match the position of the GameObject
            mapImage.transform.position = gameObject.transform.position;
            
            // Get reference to MapImageHandle component on the map image
            MapImageHandle mapImageHandle = mapImage.GetComponent<MapImageHandle>();
            // Set the reference to this PillarScript instance
            if (mapImageHandle != null)
            {
                // The icon keeps a link back to this pillar so that it can act on it.
                mapImageHandle.SetPillarReference(this);
            }
        }
        else
        {
            Debug.LogError("Map image or canvas not assigned to the PillarScript!");
        }
        }
    }

    /// <summary>
    /// The sprite is set every frame, so SetUsed shows on the next frame with no extra call.
    /// </summary>
    private void Update()
    {
        if(isUsed){
            ObjSprite.GetComponent<SpriteRenderer>().sprite = DedPillar;
        } else {
            ObjSprite.GetComponent<SpriteRenderer>().sprite = ActivePillar;
        }
    }

    // Hides the pillar display on the map
    public void DeletePillars()
    {
            // This assumes DisplayMapImage already created the icon.
            mapImage.gameObject.SetActive(false);
    }

    public void ActivatePillar(){

        // Icons of used pillars stay hidden.
        if(!isUsed){
            mapImage.gameObject.SetActive(true);
        }
        

    }

    public void SetUsed()
    {
        isUsed = true;
    }

    public bool CheckUse(){
        return isUsed;
    }
}
