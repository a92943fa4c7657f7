/*
 * Activates every object in the Flash array at start when the saved "FlashL" preference equals 1.
 */
using UnityEngine;

public class FlashTorch1 : MonoBehaviour
{
    public GameObject[] Flash;

    void Start()
    {
        if (PlayerPrefs.GetInt("FlashL") == 1)
        {
            for (int i = 0; i < Flash.Length; i++)
                Flash[i].SetActive(true);
        }
    }
}
