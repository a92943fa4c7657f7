/*
 * Sets up the mom spider and the holiday decorations once, in Start, from the "Holiday", "Diff"
 * and "Grandpa" PlayerPrefs. Later changes to these values are not picked up.
 */
using UnityEngine;

public class HalloweenMomSetup : MonoBehaviour {
    public Texture2D MomHalloween;
    public Texture2D MomHalloweenAngry;
    public Texture2D MomCH;
    public Texture2D MomCHAngry;
    public Texture2D MomLava;
    public Texture2D MomLavaAngry;
    public AI_MomSpider AI;
    public GameObject CA;
    public Texture_Changing[] Ts;
    public Texture2D Halloween;
    public GameObject HalloweenWebs;
    public GameObject Easter;
    public GameObject June;
    public GameObject September;
    public GameObject Valentines;
    public GameObject March;
    public GameObject Presents;
    public GameObject EasterEggs;
    public GameObject GrandpaGingerBread;
    public SpecialEffectsManager SEM;

    void Start(){
        int holiday = PlayerPrefs.GetInt("Holiday");
        // Every holiday except 0 and 2 hides CA.
        if (holiday == 7){
            CA.SetActive(false);
            June.SetActive(true);
        }
        else if (holiday == 6){
            CA.SetActive(false);
        }
        else if (holiday == 5){
            CA.SetActive(false);
            Easter.SetActive(true);
            int diff = PlayerPrefs.GetInt("Diff");
            // Easter eggs stay hidden on difficulty 3, 4 or 5, even though the Easter decorations
            // are shown.
            if (diff == 3 || diff == 4 || diff == 5) EasterEggs.SetActive(false);
        }
        else if (holiday == 4){
            CA.SetActive(false);
            March.SetActive(true);
        }
        else if (holiday == 3){
            CA.SetActive(false);
            Valentines.SetActive(true);
        } 
        else if (holiday == 2){
            // The Christmas branch swaps only the mom textures and leaves CA and the decorations
            // as they are.
            AI.MomNormal = MomCH;
            AI.MomAngry = MomCHAngry;
        }
        else if (holiday == 1){
            AI.MomNormal = MomHalloween;
            AI.MomAngry = MomHalloweenAngry;
            CA.SetActive(false);
            // Each Texture_Changing in Ts falls back to the Halloween texture.
            foreach (Texture_Changing T in Ts){
                T.Default = Halloween;
            }
            HalloweenWebs.SetActive(true);
        }

        int grandpa = PlayerPrefs.GetInt("Grandpa");
        // Depends only on the Grandpa value and not on the holiday. It is hidden for any value
        // other than 1 or 2.
        GrandpaGingerBread.SetActive(grandpa == 1 || grandpa == 2);
        
        //Override Texture while the lava atmosphere is on
        if (SEM.lavaAtmosphereOn){
            // This runs after the holiday branch, so the lava textures replace the Christmas or
            // Halloween mom textures. It uses the flag as it stands when this Start runs.
            AI.MomNormal = MomLava;
            AI.MomAngry = MomLavaAngry;
        }
            
        
    }

}
