/*
 * Shows the hat that matches the "Holiday" PlayerPrefs value. Holiday 2 enables a renderer, and 1,
 * 3, 4, 5 and 7 each activate one object. Start applies it once, and Update reapplies it every
 * frame only while ConstantlyChecking is true.
 */
using UnityEngine;

public class HalloweenHats : MonoBehaviour {
    public Renderer DisRenderer;
    public GameObject HalloweenObject;
    public GameObject MarchObject;
    public GameObject BeachObject;
    public GameObject ValentineObject;
    public GameObject EasterObject;
    public bool ConstantlyChecking;


    
    void Start(){
        Apply();
    }

    void Update(){
        if (ConstantlyChecking)
            Apply();
    }

    void Apply(){
        int holiday = PlayerPrefs.GetInt("Holiday");
        // Values outside 0 to 7 leave the hats as they were. Holiday 0 and 6 pass this check and
        // hide every hat.
        if (holiday < 0 || holiday > 7)
            return;
        if (holiday == 2)
            DisRenderer.enabled = true;
        else
            DisRenderer.enabled = false;
        if (holiday == 1)
            HalloweenObject.SetActive(true);
        else
            HalloweenObject.SetActive(false);
        if (holiday == 3)
            ValentineObject.SetActive(true);
        else
            ValentineObject.SetActive(false);
        if (holiday == 4)
            MarchObject.SetActive(true);
        else
            MarchObject.SetActive(false);
        if (holiday == 5)
            EasterObject.SetActive(true);
        else
            EasterObject.SetActive(false);
        if (holiday == 7)
            BeachObject.SetActive(true);
        else
            BeachObject.SetActive(false);
    }
}
