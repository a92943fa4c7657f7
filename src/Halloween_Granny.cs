/*
 * Picks Granny's texture and four props from the "Holiday" PlayerPrefs value every frame and
 * writes the texture into each Texture_Changing in Ts.
 */
using UnityEngine;

public class Halloween_Granny : MonoBehaviour {
    public Texture2D WitchTexture;
    public Texture2D LeprechaunTexture;
    public Texture2D BunnyTexture;
    public Texture2D ChristmasTexture;
    public Texture2D LGBTTexture;
    public Texture2D ValentineTexture;
    public Texture2D Granny;
    public Texture_Changing[] Ts;
    public GameObject Bat;
    public GameObject Candy;
    public GameObject Broom;
    public GameObject Arrow;

    void Update(){
        int Holiday = PlayerPrefs.GetInt("Holiday");
        // Holiday 0, 7 and any unlisted value fall through to the plain Granny texture.
        Texture2D texture = ( Holiday == 6 ? LGBTTexture : Holiday == 5 ? BunnyTexture : Holiday == 4 ? LeprechaunTexture : Holiday == 3 ? ValentineTexture : Holiday == 2 ? ChristmasTexture : Holiday == 1 ? WitchTexture : Granny );
        foreach (Texture_Changing TC in Ts){
            TC.Default = texture;
        }
        // The bat is hidden exactly when the broom, candy or arrow replaces it, that is for
        // holiday 1, 2 or 3.
        Bat.SetActive(Holiday != 1 && Holiday != 2 && Holiday != 3);
        Broom.SetActive(Holiday == 1);
        Candy.SetActive(Holiday == 2);
        Arrow.SetActive(Holiday == 3);
    }


}
