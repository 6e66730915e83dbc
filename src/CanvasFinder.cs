using UnityEngine;

public class CanvasFinder : MonoBehaviour
{
    public GameObject canvas;
}
