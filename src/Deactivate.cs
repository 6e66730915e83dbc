/*
 * Turns off its own GameObject whenever DeactivateObject is called.
 */
using UnityEngine;

public class Deactivate : MonoBehaviour
{
    public void DeactivateObject()
    {
        gameObject.SetActive(false);
    }
}
