/*
 * Applies seasonal and mode-specific changes to scene objects, materials, skyboxes and audio,
 * driven by PlayerPrefs and by marker files in StreamingAssets. Start reads the marker files once
 * to set lava mode, enemy spawn selection and extra traps, and starts a 9-second timer. Update
 * re-applies the holiday changes every frame until that timer destroys the GameObject. The lava
 * overrides run after the holiday block each frame, so they take precedence. The Music and
 * BGRestart helpers only switch clips when the clip differs, so the repeated calls don't restart
 * playback each frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
public class SpecialEffectsManager : MonoBehaviour
{
    public GameObject Coffin1;
    public GameObject Coffin2;
    public GameObject MomEff;
    public GameObject ToiletEff;
    public GameObject[] Bats;
    public GameObject[] Brooms;
    public GameObject[] Canes;
    public GameObject[] Arrows;
    public Material[] GrannySkins;
    public Texture2D GrannyWitch;
    public Texture2D GrannyLepre;
    public Texture2D GrannySanta;
    public Texture2D GrannyBunny;
    public Texture2D GrannyLGBT;
    public Renderer RendererBat;
    public AnimationClip AttackHalloween;
    public AI_Granny AIGranny;
    public AudioSource HuntMusic;
    public AudioSource BGMusic;
    public AudioSource BackyardAtmosphere;
    public AudioClip HalloweenBY;
    public AudioClip BeachBY;
    public AudioClip FloweryBY;
    public AudioClip HalloBG;
    public AudioClip HalloChase;
    public AudioClip ChaseChristmas;
    public AudioClip ChristmasBG;
    public Elevator Elevator;
    public AudioSource GrannyFeetSource;
    public AudioSource GrandpaFeetSource;
    public TeddyHunt TeddyHunt;
    public Eyes_Grandpa GrandpaEyes;
    public Material MomMain;
    public Texture2D MomChristmas;
    public Color GrandpaKrampusEyes;
    public Material SkySnow;
    public Material SkyHalloween;
    public Material SkySummer;
    public Image TheEndT;
    public Sprite MerryChristmasText;
    public GameObject SummerWater;
    public Material BatQueer;
    public GameObject InMouthGrannyPride;
    public GameObject GrannyPride;
    public GameObject[] GrandpaPrideAcessories;
    public GameObject extraTraps;
    public bool lavaAtmosphereOn;
    public AudioClip[] grannyLinesLava;
    public AudioClip[] grandpaLinesLava;
    public EnemyController EC;
    public GameObject lavaRise;
    public Texture2D GrannyLava;
    public Texture2D MomLava;
    public AudioClip LavaChase;
    public AudioClip LavaBG;
    public AudioSource toiletFlush;
    public Renderer rendererWaterSewer;
    public Renderer rendererWaterSewer2;
    public Material gayWater;
    void Start()
    {
        // An "SPE" value of 1 turns on the coffin, mom and toilet effect objects; any other value
        // leaves them as they are in the scene.
        if (PlayerPrefs.GetInt("SPE") == 1)
        {
            Coffin1.SetActive(true);
            Coffin2.SetActive(true);
            MomEff.SetActive(true);
            ToiletEff.SetActive(true);
        }
        // The coroutine destroys this whole GameObject after 9 seconds, which is what ends the
        // per-frame re-application in Update.
        StartCoroutine(TimerDestroyThis());

        // Lava France mode detection
        string configPath = Application.streamingAssetsPath;
        if (File.Exists(Path.Combine(configPath, "lavaMode.txt")))
        {
            lavaAtmosphereOn = true;
        }

        // enemySpawnX.txt selects the enemy spawn layout; existence of any enemySpawn*.txt
        // also enables the speedrun addition spawn mode.
        for (int spawnIndex = 1; spawnIndex <= 4; spawnIndex++)
        {
            if (File.Exists(Path.Combine(configPath, "enemySpawn" + spawnIndex + ".txt")))
            {
                // The loop runs through all four indices without breaking, so the highest existing
                // file wins; with enemySpawn2.txt and enemySpawn4.txt present, spawnSelected ends
                // at 3. The file number is 1-based and the stored index is 0-based.
                EC.spawnSelected = spawnIndex - 1;
                EC.speedrunAdditionSpawnOn = true;
            }
        }

        if (File.Exists(Path.Combine(configPath, "extraTraps.txt")))
        {
            extraTraps.SetActive(true);
        }

        // Outside lava mode the LavaFrance flag is cleared.
        if (!lavaAtmosphereOn)
        {
            // LavaFrance is written on every start, so a 1 left over from an earlier lava session
            // is reset when the file is gone.
            PlayerPrefs.SetInt("LavaFrance", 0);
            return;
        }

        lavaRise.SetActive(true);
        AIGranny.VoiceLinesEnemy = grannyLinesLava;
        GrandpaEyes.YappingClips = grandpaLinesLava;
        // Lava mode swaps in the lava voice line arrays for Granny and Grandpa, shows lavaRise,
        // and slows the toilet flush to 0.4 pitch.
        toiletFlush.pitch = 0.4f;
        PlayerPrefs.SetInt("LavaFrance", 1);
    }

    private static void SetAll(GameObject[] objects, bool on)
    {
        // Every element is dereferenced, so the arrays must contain no null entries.
        foreach (GameObject obj in objects) obj.SetActive(on);
    }

    // Holiday prop variants: enable one prop set wholesale, disable the others and the bat's Renderer.
    private void Props(bool brooms, bool canes, bool arrows)
    {
        SetAll(Bats, false);
        SetAll(Arrows, arrows);
        SetAll(Canes, canes);
        SetAll(Brooms, brooms);
        // Bats are turned off as a whole set, and RendererBat is hidden separately.
        RendererBat.enabled = false;
    }

    // Holiday skins apply only with the textures option at 0 and lava mode off.
    private bool PlainTextures => PlayerPrefs.GetInt("Textures") == 0 && !lavaAtmosphereOn;

    /// <summary>
    /// Assigns the texture to every material in GrannySkins, so all Granny materials listed there
    /// change together.
    /// </summary>
    private void SkinGranny(Texture2D skin)
    {
        foreach (Material material in GrannySkins) material.mainTexture = skin;
    }

    private void Music(AudioSource source, AudioClip clip)
    {
        // Comparing clips first makes repeated per-frame calls a no-op once the clip is set;
        // otherwise Play would restart the track every frame.
        if (source.clip != clip) { source.clip = clip; source.Play(); }
    }

    private void BGRestart(AudioClip clip)
    {
        if (BGMusic.clip != clip) { BGMusic.clip = clip; BGMusic.Play(); }
    }

    void Update()
    {
        // Holiday values 1 to 7 each choose one branch; any other value applies no holiday
        // changes, but the skybox and lava steps below still run.
        int holiday = PlayerPrefs.GetInt("Holiday");
        if (holiday == 7)
        {
            RenderSettings.skybox = SkySummer;
            SummerWater.SetActive(true);
            Music(BackyardAtmosphere, BeachBY);
        }
        else if (holiday == 6)
        {
            // Pride mode: bat materials named ASHSEN_3 are replaced with the pride material.
            foreach (GameObject objBat in Bats)
            {
                // Renderer.materials returns per-renderer copies, which are edited and then
                // written back through sharedMaterials. Names are matched with Contains, so a
                // material name with a suffix still matches.
                Material[] batMats = objBat.GetComponent<Renderer>().materials;
                for (int index = 0; index < batMats.Length; index++)
                    if (batMats[index].name.Contains("ASHSEN_3")) batMats[index] = BatQueer;
                objBat.GetComponent<Renderer>().sharedMaterials = batMats;
            }

            GrannyPride.SetActive(true);
            InMouthGrannyPride.SetActive(true);
            SetAll(GrandpaPrideAcessories, true);
            // Pride mode sets Grandpa's base pitch to 1.35 and puts gayWater on both sewer water
            // renderers.
            GrandpaEyes.OriginalGrandpaPitch = 1.35f;

            if (PlainTextures) SkinGranny(GrannyLGBT);

            rendererWaterSewer.sharedMaterial = gayWater;
            rendererWaterSewer2.sharedMaterial = gayWater;
        }
        else if (holiday == 5)
        {
            if (PlainTextures) SkinGranny(GrannyBunny);
        }
        else if (holiday == 4)
        {
            if (PlainTextures) SkinGranny(GrannyLepre);
        }
        else if (holiday == 3)
        {
            // Holiday 3 shows only the arrow props.
            Props(false, false, true);
        }
        else if (holiday == 2)
        {
            // Christmas: canes, Santa skin and music, Krampus eyes for grandpa, Christmas end screen.
            Props(false, true, false);
            if (PlainTextures) SkinGranny(GrannySanta);

            // The Christmas music, hunt clip and Mom texture also depend on PlainTextures, but the
            // canes, Krampus eye color, Grandpa pitches and end-screen sprite apply regardless.
            if (PlainTextures)
            {
                BGRestart(ChristmasBG);
                HuntMusic.clip = ChaseChristmas;
                HuntMusic.pitch = 1.1f;
                BGMusic.pitch = 1;
                MomMain.mainTexture = MomChristmas;
            }

            this.TeddyHunt.GrandpaEyesNormal = GrandpaKrampusEyes;
            this.TeddyHunt.GrandpaEyeM.material.color = GrandpaKrampusEyes;
            this.TeddyHunt.GrandpaEyesSetDark = GrandpaKrampusEyes;
            GrandpaEyes.OriginalGrandpaPitch = 0.9f;
            GrandpaFeetSource.pitch = 0.7f;
            TheEndT.sprite = MerryChristmasText;
        }
        else if (holiday == 1)
        {
            // With PlainTextures off, Halloween still gets the Halloween jumpscare clip, the broom
            // props and the Halloween skybox, but no skin, music, pitch or elevator changes.
            if (PlainTextures)
            {
                SkinGranny(GrannyWitch);
                BGRestart(HalloBG);
                GrannyFeetSource.pitch = 1.3f;
                GrandpaEyes.OriginalGrandpaPitch = 0.8f;
                this.Elevator.HalloweenThemed = true;
                this.Elevator.HissSound.pitch = 1.25f;
                HuntMusic.clip = HalloChase;
                HuntMusic.pitch = 1.1f;
                BGMusic.pitch = 1.2f;
                Music(BackyardAtmosphere, HalloweenBY);
            }

            AIGranny.JumpscarePlayer = AttackHalloween;
            Props(true, false, false);
            RenderSettings.skybox = SkyHalloween;
        }

        int difficulty = PlayerPrefs.GetInt("Diff");
        // This runs after the holiday block, so difficulties 3 to 5, Dark mode or an active
        // flashlight remove any skybox set above, including the summer and Halloween ones.
        if (difficulty == 3 || difficulty == 4 || difficulty == 5 || PlayerPrefs.GetInt("Dark") == 1 || PlayerPrefs.GetInt("FlashLightIsOn") == 1)
        {
            RenderSettings.skybox = null;
        }

        // Lava France post-apply: granny/Mom textures, BG + chase audio, elevator artifacts.
        if (!lavaAtmosphereOn) return;

        // The lava skin and music are not gated by PlainTextures, and they overwrite whatever the
        // holiday branch set earlier in the same frame.
        SkinGranny(GrannyLava);
        MomMain.mainTexture = MomLava;
        BGRestart(LavaBG);
        this.Elevator.HalloweenThemed = true;
        this.Elevator.HissSound.pitch = 1.25f;
        HuntMusic.clip = LavaChase;
        HuntMusic.pitch = 1.1f;
    }

    IEnumerator TimerDestroyThis()
    {
        yield return new WaitForSeconds(9);
        // Destroying the GameObject also stops the coroutine and Update. Values already written to
        // other objects, materials and RenderSettings stay as last set.
        Destroy(this.gameObject);
    }
}
