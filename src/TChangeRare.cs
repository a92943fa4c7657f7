/*
 * Picks one of two textures for the shared material once at startup, depending on whether the
 * saved "Textures" setting equals 1.
 */
using UnityEngine;

public class TChangeRare : MonoBehaviour
{
    public Material Material;
    public Texture Default;
    public Texture DefaultNM;

    void Start()
    {
        if (PlayerPrefs.GetInt("Textures") == 1)
        {
            Material.mainTexture = DefaultNM;
        }
        else
        {
            Material.mainTexture = Default;
        }
    }
}
