/*
 * Each frame, picks the shared material's main texture from saved preferences: a Textures setting
 * of 1 overrides everything with NM, otherwise the saved Holiday number selects a seasonal
 * variant.
 */
using UnityEngine;

public class ChristmasTexturesSetup : MonoBehaviour
{
    public Material Material;
    public Texture2D Default;
    public Texture2D NM;
    public Texture2D DefaultSnow;
    public Texture2D DefaultHalloween;
    public Texture2D DefaultSand;
    public Texture2D DefaultGrass;
    private void Update()
    {
        if (PlayerPrefs.GetInt("Textures") == 1)
        {
            Material.mainTexture = NM;
        }
        else
        {
            // Holiday values 6 and 7 share the sand texture, and any value without a case falls
            // back to Default, including a missing key, which reads as 0.
            switch (PlayerPrefs.GetInt("Holiday"))
            {
                case 6:
                case 7:
                    Material.mainTexture = DefaultSand;
                    break;
                case 5:
                    Material.mainTexture = DefaultGrass;
                    break;
                case 2:
                    Material.mainTexture = DefaultSnow;
                    break;
                case 1:
                    Material.mainTexture = DefaultHalloween;
                    break;
                default:
                    Material.mainTexture = Default;
                    break;
            }
        }
    }
}
