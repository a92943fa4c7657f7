/*
 * Keeps a shared material's texture in line with the saved "Textures" setting, picking one texture
 * when it is 1 and the other otherwise.
 */
using UnityEngine;

public class Texture_Changing : MonoBehaviour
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

    void Update()
    {
        // The setting is read again every frame, so a change made while this object is active
        // takes effect without a restart.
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
