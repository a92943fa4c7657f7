/*
 * Reads the "Holiday" preference every frame. A value of 2 shows Santa playing Idle1, recolors him
 * and swaps the end-screen texture; 6 activates every object in holidayPrideStuff. Other values
 * change nothing, and nothing is ever switched back off.
 */
using UnityEngine;

public class EndSceneHolidays : MonoBehaviour
{
    public GameObject Santa;
    public Renderer SantaRenderer;
    public Color NewSantaColor;
    public Renderer TheEndTR;
    public Texture2D MerryCHText;
    public GameObject[] holidayPrideStuff;
    void Update()
    {
        if (PlayerPrefs.GetInt("Holiday") == 2)
        {
            Santa.SetActive(true);
            Santa.GetComponent<Animator>().Play("Idle1");
            SantaRenderer.material.color = NewSantaColor;
            TheEndTR.material.mainTexture = MerryCHText;
        }
        if (PlayerPrefs.GetInt("Holiday") == 6)
        {
            foreach (GameObject g in holidayPrideStuff) g.SetActive(true);
        }
    }
}
