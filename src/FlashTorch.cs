/*
 * Activates the Flash object at start when the saved "FlashL" preference equals 1.
 */
using UnityEngine;

public class FlashTorch : MonoBehaviour
{
    public GameObject Flash;

    void Start()
    {
        if (PlayerPrefs.GetInt("FlashL") == 1)
            Flash.SetActive(true);
    }
}
