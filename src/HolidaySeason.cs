using UnityEngine;

public class HolidaySeason : MonoBehaviour
{
    public GameObject[] HolidayStuff;
    public bool EnableIt = false;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // Any nonzero "Holiday" preference shows every decoration. A missing key reads as 0 and
        // hides them.
        bool showDecorations = PlayerPrefs.GetInt("Holiday") != 0;
        foreach (GameObject decoration in HolidayStuff)
        {
            decoration.SetActive(showDecorations);
        }
    }
}
