using UnityEngine;

public class LoadingScreenFinder : MonoBehaviour
{
    public GameObject loadingScreen;
}
