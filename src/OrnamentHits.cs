/*
 * True when an object's tag or exact name matches one of the listed break surfaces.
 */
using UnityEngine;

public static class OrnamentHits
{
    public static bool IsBreakSurface(GameObject other)
    {
        string tag = other.tag;
        string name = other.name;
        return tag == "golv" || tag == "grus" || tag == "Noice" || name == "PalletsBackyard" || name == "Main_HouseWalls" || name == "OldCellar";
    }
}
