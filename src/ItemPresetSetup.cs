/*
 * At start, moves this object to one of ten placement transforms, chosen by the current preset (0
 * to 4) and by whether extras are enabled. Nothing moves when the FlashL preference is nonzero.
 */
using UnityEngine;

public class ItemPresetSetup : MonoBehaviour
{
    public ObjectsManager OM;
    public Transform NewPosition;
    public Transform PositionMain_P1;
    public Transform PositionExtra_P1;

    public Transform PositionMain_P2;
    public Transform PositionExtra_P2;

    public Transform PositionMain_P3;
    public Transform PositionExtra_P3;

    public Transform PositionMain_P4;
    public Transform PositionExtra_P4;

    public Transform PositionMain_P5;
    public Transform PositionExtra_P5;

    void Start()
    {
        int flashlight = PlayerPrefs.GetInt("FlashL");
        if (flashlight != 0)
            return;
        // Only an Extras value of exactly 1 counts as enabled.
        bool IsExtra = PlayerPrefs.GetInt("Extras") == 1;

        // The preset is compared as a float; a preset of 2 with extras on selects
        // PositionExtra_P3.
        float Preset = OM.PresetChoosenCurrent;

        if (Preset == 0)
        {
            NewPosition = IsExtra == true ? PositionExtra_P1 : PositionMain_P1;
        }
        else if (Preset == 1)
        { 
            NewPosition = IsExtra == true ? PositionExtra_P2 : PositionMain_P2;
        }
        else if (Preset == 2)
        {
            NewPosition = IsExtra == true ? PositionExtra_P3 : PositionMain_P3;
        }
        else if (Preset == 3)
        {
            NewPosition = IsExtra == true ? PositionExtra_P4 : PositionMain_P4;
        }
        else if (Preset == 4)
        {
            NewPosition = IsExtra == true ? PositionExtra_P5 : PositionMain_P5;
        }
        // For a preset outside 0 to 4, NewPosition keeps the value assigned in the inspector.
        transform.position = NewPosition.position;
        transform.rotation = NewPosition.rotation;
    }
}
