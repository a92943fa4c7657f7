/*
 * Sets one Texture_Changing default every frame from the "Holiday" PlayerPrefs value, with a
 * texture for each of holidays 1 to 6.
 */
using UnityEngine;

public class Halloween_GrannyR : MonoBehaviour
{
    public Texture2D WitchTexture;
    public Texture2D BunnyTexture;
    public Texture2D MarchTexture;
    public Texture2D LGBTTexture;
    public Texture2D ChristmasTexture;
    public Texture2D ValentineTexture;
    public Texture_Changing TC;

    void Update()
    {
        // There is no default case, so holiday 0, 7 and other values leave whatever texture
        // Default already holds.
        switch (PlayerPrefs.GetInt("Holiday"))
        {
            case 1:     TC.Default = WitchTexture;      break;
            case 2:     TC.Default = ChristmasTexture;  break;
            case 3:     TC.Default = ValentineTexture;  break;
            case 4:     TC.Default = MarchTexture;      break;
            case 5:     TC.Default = BunnyTexture;      break;
            case 6:     TC.Default = LGBTTexture;       break;
        }
    }
}
