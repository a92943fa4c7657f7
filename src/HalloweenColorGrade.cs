/*
 * Reads the "Holiday" and "Textures" PlayerPrefs every frame and makes the scene match them. It
 * writes color grading values into three post-process profiles, main textures onto Slendrina,
 * Teddy and bat materials, one active music object, and a set of Teddy props and decorations.
 * Start must run first, because Grade works on the ColorGrading settings that Start pulls out of
 * the three profiles. Holiday 2 and 1 have their own branches. Every other value, including 0 and
 * unknown numbers, takes the last branch, which picks props for 3 to 7. Nothing is cached, so the
 * whole look is rewritten each frame.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class HalloweenColorGrade : MonoBehaviour {
    public PostProcessProfile Profile;
    public ColorGrading CG;
    public PostProcessProfile Profile2;
    public ColorGrading CG2;
    public PostProcessProfile Profile3;
    public ColorGrading CG3;


    public float PostExposureEV_Normal;
    public float HueShift_Normal;
    public float Saturation_Normal;
    public float Contrast_Normal;
    public Color colorNormal;

    public float PostExposureEV_HA;
    public float HueShift_HA;
    public float Saturation_HA;
    public float Contrast_HA;
    public Color colorHA;

    public float PostExposureEV_CH;
    public float HueShift_CH;
    public float Saturation_CH;
    public float Contrast_CH;

    public Texture2D SlendrinaHalloween;
    public Texture2D SlendrinaNormal;
    public Texture_Changing TSlendrina;
    public Material SlendrinaM;
    public Texture2D NM;

    public GameObject MusicNormal;
    public GameObject MusicHalloween;
    public GameObject MusicChristmas;


    public Material TeddyM;
    public Material TeddyM2;
    public Texture2D TeddyNormal;
    public Texture2D TeddyHalloween;
    public Texture2D TeddyNM;

    public GameObject Teddy_Elf;
    public GameObject Teddy_Summer;
    public GameObject Teddy_Lepre;
    public GameObject Teddy_Valentine;
    public GameObject Teddy_Ears;

    public Renderer CandyCane;
    public GameObject LilSanta;

    public Texture_Changing TCWalls;
    public Texture2D NormalWalls;
    public Texture2D JollyWalls;
    public GameObject JollyDecoUI;

    public Texture2D BatNormal;
    public Texture2D BatNM;
    public Texture2D BatGay;

    public Renderer BatBloody;
    
    public GameObject[] grandpaPrideAccessories;

    private void Start(){
        // These calls overwrite any ColorGrading assigned in the inspector with the settings each
        // profile actually holds, so every profile needs a ColorGrading override for Grade to
        // work.
        Profile.TryGetSettings(out CG);
        Profile2.TryGetSettings(out CG2);
        Profile3.TryGetSettings(out CG3);
    }

    /// <summary>
    /// Writes the same four values into all three profiles. A null filter leaves each profile's
    /// color filter as it was, although every caller here passes a color, so the filter is always
    /// written.
    /// </summary>
    void Grade(float exposure, float hue, float saturation, float contrast, Color? filter){
        foreach (ColorGrading c in new ColorGrading[]{CG, CG2, CG3}){
            c.postExposure.value = exposure;
            c.hueShift.value = hue;
            c.saturation.value = saturation;
            c.contrast.value = contrast;
        }
        if (filter != null){
            foreach (ColorGrading c in new ColorGrading[]{CG, CG2, CG3})
                c.colorFilter.value = (Color)filter;
        }
    }

    /// <summary>
    /// The Slendrina texture goes to the Default and material of TSlendrina and to SlendrinaM, and
    /// both Teddy materials share one texture. A null bat leaves the second material slot of
    /// BatBloody untouched, so it keeps whatever bat texture was set last.
    /// </summary>
    void Skins(Texture2D slendrina, Texture2D teddy, Texture2D bat){
        TSlendrina.Default = slendrina;
        TSlendrina.Material.mainTexture = slendrina;
        SlendrinaM.mainTexture = slendrina;
        
        TeddyM.mainTexture = teddy;
        TeddyM2.mainTexture = teddy;

        if (bat != null) BatBloody.materials[1].mainTexture = bat;
    }

    /// <summary>
    /// Sets all five Teddy props on every call, so a prop whose flag is false is always switched
    /// off.
    /// </summary>
    void Props(bool ears, bool lepre, bool summer, bool elf, bool valentine) {
        Teddy_Ears.SetActive(ears);
        Teddy_Lepre.SetActive(lepre);
        Teddy_Summer.SetActive(summer);
        Teddy_Elf.SetActive(elf);
        Teddy_Valentine.SetActive(valentine);
    }

    void Update(){
        // GetInt returns 0 when the key is missing, so a fresh install takes the normal branch
        // with the default textures.
        int holiday = PlayerPrefs.GetInt("Holiday");
        bool nm = PlayerPrefs.GetInt("Textures") == 1;
        
        if (holiday == 2){
            Grade(PostExposureEV_CH, HueShift_CH, Saturation_CH, Contrast_CH, colorNormal);
            Skins(nm ? NM : SlendrinaNormal, nm ? TeddyNM : TeddyNormal, null);
            MusicChristmas.SetActive(true);
            MusicNormal.SetActive(false);
            MusicHalloween.SetActive(false);
            // Props clears every Teddy prop first, and the elf is switched on afterwards.
            // Reversing these two steps would hide the elf again.
            Props(ears: false, lepre: false, summer: false, elf: false, valentine: false);
            // Only this branch tints the candy cane, and the other branches never reset its color.
            CandyCane.material.color = new Color(0.5188679f,0.5188679f, 0.5188679f);
            LilSanta.SetActive(true);
            TCWalls.Default = JollyWalls;
            JollyDecoUI.SetActive(true);
            Teddy_Elf.SetActive(true);
        }

        else if (holiday == 1){
            Grade(PostExposureEV_HA, HueShift_HA, Saturation_HA, Contrast_HA, colorHA);
            TSlendrina.Default = SlendrinaHalloween;
            TSlendrina.Material.mainTexture = SlendrinaHalloween;
            // With Textures set to 1, Skins replaces the Halloween Slendrina texture set just
            // above with NM.
            Skins(nm ? NM : SlendrinaHalloween, nm ? TeddyNM : TeddyHalloween, nm ? BatNM : BatNormal);
            MusicChristmas.SetActive(false);
            MusicNormal.SetActive(false);
            MusicHalloween.SetActive(true);
            Props(ears: false, lepre: false, summer: false, elf: false, valentine: false);
            LilSanta.SetActive(false);
            TCWalls.Default = NormalWalls;
            JollyDecoUI.SetActive(false);
        }
        else {
            Grade(PostExposureEV_Normal, HueShift_Normal, Saturation_Normal, Contrast_Normal, colorNormal);
            // The bat texture comes from a nested choice. Holiday 6 gives BatGay whatever the
            // Textures value is. Otherwise Textures 1 gives BatNM, and any other value gives
            // BatNormal.
            Skins(nm ? NM : SlendrinaNormal, nm ? TeddyNM : TeddyNormal, holiday == 6 ? BatGay : nm ? BatNM : BatNormal );
            MusicChristmas.SetActive(false);
            // Holiday is never 1 inside this branch, so these two lines turn normal music on and
            // Halloween music off.
            MusicNormal.SetActive(holiday != 1);
            MusicHalloween.SetActive(holiday == 1);
            // Holiday 3 shows valentine, 4 the leprechaun, 5 ears and 7 summer. Holiday 0 and 6
            // show no Teddy prop.
            Props(ears: holiday == 5, lepre: holiday == 4, summer: holiday == 7, elf: false, valentine: holiday == 3);
            LilSanta.SetActive(false);
            TCWalls.Default = NormalWalls;
            JollyDecoUI.SetActive(false);
        }

        // Runs after every branch, so Grandpa's pride accessories show only when holiday is 6.
        foreach (GameObject obj in grandpaPrideAccessories) {
            obj.SetActive(holiday == 6);
        }

        
    }


}
