/*
 * Each frame, sets a material's texture from the saved colour index stored under ItemColoredPref.
 */
using UnityEngine;

public class ColorVarietyItems : MonoBehaviour
{
    public Material Material;
    public Texture2D White, Brown, Grey, Blue, Green, Orange, Yellow, Red, Purple, Pink, Rainbow, NM;
    public string ItemColoredPref;

    private void Update()
    {
        int colorIndex = PlayerPrefs.GetInt(ItemColoredPref);

        // Index 0 shows NM while Textures is nonzero and otherwise shows White, after which the
        // component removes itself.
        if (colorIndex == 0)
        {
            if (PlayerPrefs.GetInt("Textures") != 0)
            {
                Material.mainTexture = NM;
            }
            else if (PlayerPrefs.GetInt("Textures") == 0)
            {
                Material.mainTexture = White;
                Destroy(GetComponent<ColorVarietyItems>());
            }
            return;
        }

        Texture2D[] textures = new Texture2D[] { Brown, Grey, Blue, Green, Orange, Yellow, Red, Purple, Pink, Rainbow };

        // Indices 1 to 10 map to Brown through Rainbow, so 3 picks Blue, and other values leave
        // the texture unchanged.
        if (colorIndex >= 1 && colorIndex <= 10)
        {
            Material.mainTexture = textures[colorIndex - 1];
        }
    }
}
