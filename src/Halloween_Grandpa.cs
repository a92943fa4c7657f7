/*
 * Chooses Grandpa's texture and props from the "Holiday" PlayerPrefs value every frame. It pushes
 * the texture into each Texture_Changing in Ts, and "LavaFrance" set to 1 replaces the texture
 * with Lava.
 */
using UnityEngine;

public class Halloween_Grandpa : MonoBehaviour {
    public Texture2D SkullTexture;
    public Texture2D ChristmasTexture;
    public Texture2D Default;
    public Texture2D Pride;
    public Texture2D Lava;
    public Texture2D EasterTexture;
    public Texture2D ValentinesTexture;
    public Texture2D MarchTexture;
    public Texture_Changing[] Ts;
    public GameObject Bone;
    public GameObject BoneChest;
    public GameObject Staff;
    public GameObject Wings;
    public Renderer Cane;
    public GameObject[] prideAccessories;

    void Update(){
        int Holiday = PlayerPrefs.GetInt("Holiday");
        bool lava    = PlayerPrefs.GetInt("LavaFrance") == 1;
        // Holiday 6 gives Pride, 5 Easter, 4 March, 3 Valentines, 2 Christmas and 1 Skull. Holiday
        // 0, 7 and any other value give Default.
        Texture2D texture = ( Holiday == 6 ? Pride : Holiday == 5 ? EasterTexture : Holiday == 4 ? MarchTexture : Holiday == 3 ? ValentinesTexture : Holiday == 2 ? ChristmasTexture : Holiday == 1 ? SkullTexture : Default );

        //Skip if dealing with lava
        if (PlayerPrefs.GetInt("LavaFrance") == 0){
            // Runs only when LavaFrance is exactly 0. A value such as 2 skips both this loop and
            // the lava one, so Default keeps its previous texture.
            foreach (Texture_Changing TC in Ts){
                TC.Default = texture;
            }
        }
        
        // For Pride the cane is shown and every other prop is hidden.
        if (Holiday == 6){
            BoneChest.SetActive(false);
            Bone.SetActive(false);
            Cane.enabled = true;
            Staff.SetActive(false);
            Wings.SetActive(false);
        }
        else if (Holiday == 2){
            BoneChest.SetActive(false);
            Bone.SetActive(false);
            Staff.SetActive(true);
            Wings.SetActive(true);
            Cane.enabled = false;
        }
        else {
            // Halloween swaps the cane for the bone and chest bone. Other holidays show only the
            // cane.
            bool isHalloween = Holiday == 1;
            Bone.SetActive(isHalloween);
            BoneChest.SetActive(isHalloween);
            Cane.enabled = !isHalloween;
            Staff.SetActive(false);
            Wings.SetActive(false);
        }
        // Show LGBT Accessories for Pride only
        foreach(GameObject obj in prideAccessories) obj.SetActive(Holiday == 6);


        if (lava){
            foreach (Texture_Changing TC in Ts){
                // A null Lava leaves each Default as it was, and with lava on the holiday texture
                // was never assigned.
                if (Lava != null) TC.Default = Lava;
            }
        }
    }


}
