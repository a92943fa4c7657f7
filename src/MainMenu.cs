/*
 * Drives the game's main menu: it loads saved options from PlayerPrefs into toggles and sliders,
 * then re-applies them to the scene and writes them back every frame. Start seeds first-run
 * defaults, builds a toggle/slider-to-key table, refreshes shop unlocks and colours earned
 * achievements before the first ApplyOptions. Update repeats RefreshPurchases and ApplyOptions, so
 * slider ranges and unlocked rows always follow the purchase keys. Writes set preferencesDirty,
 * and PlayerPrefs.Save runs at most once per frame. Shop buttons spend the "Coins" float through
 * Buy, and PlayLoad saves everything before loading the game scene after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameJolt.API;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Pairs a menu toggle with the PlayerPrefs int key it is loaded from in Start and saved to in
    /// ApplyOptions, stored as 1 for on and 0 for off.
    /// </summary>
    private struct MenuToggle
    {
        public Toggle Control;
        public string Key;

        public MenuToggle(Toggle control, string key)
        {
            Control = control;
            Key = key;
        }
    }

    /// <summary>
    /// Pairs a menu slider with its PlayerPrefs int key; the slider value is rounded to an int when
    /// saved, so whole-number sliders round-trip exactly.
    /// </summary>
    private struct MenuSlider
    {
        public Slider Control;
        public string Key;

        public MenuSlider(Slider control, string key)
        {
            Control = control;
            Key = key;
        }
    }

    /// <summary>
    /// Starts at -1, which no quality level matches, so the first ApplyOptions always calls
    /// QualitySettings.SetQualityLevel; after that it is only called when the slider changes.
    /// </summary>
    private int appliedQuality = -1;
    /// <summary>
    /// Null until Start builds it; Update returns early while it is null, so ApplyOptions never
    /// iterates an unbuilt table.
    /// </summary>
    private MenuToggle[] savedToggles;
    private MenuSlider[] savedSliders;
    /// <summary>
    /// Set by SaveInt, Buy's test-coin path and similar writes; Update flushes it with one
    /// PlayerPrefs.Save and clears it, so per-frame option writes do not each hit storage.
    /// </summary>
    private bool preferencesDirty;
    /// <summary>
    /// Blocks PlayLoad from starting a second load coroutine if the play button is pressed again
    /// during the 3.5 second wait.
    /// </summary>
    private bool loading;
    /// <summary>
    /// Built at runtime by CreateNightmareFogToggle as a copy of the Lights row; null when Lights
    /// is unassigned.
    /// </summary>
    private Toggle NightmareFogToggle;
    [Header("Toggles")]
    public Toggle ExtraLocks, Vsync, NM, Music, Dark, Granny, Spider, Extras, ImageEff, Trap, ExTraps, Flash, Robot, SP, Smooth, Lights, Slendrina, Limping, FlashLight, Glitches, MotionBlur, DepthOfField, ChaseEffect, AmbientOcclusion, Bloom, Occlus;
    [Header("Sliders")]
    public Slider GrannyWP, VersionControl, Grandpa, Quality, Difficulty, CustomChase, Volume, FOV, PresetS, Outlines, Holiday;
    [Header("Text UI")]
    public TMP_Text GrannyWP_Text, Ver_Text, Outine_Text, Grandpa_Text, Ghase_Text, Diff_Text, Quality_Text, Preset_Text, FOV_Text, Holiday_Text;
    [Header("Games Objects Not UI")]
    public GameObject MusicG;
    public AudioSource Sounds;
    public AudioClip SwitchToggle;
    public GameObject CamHallway, CamBasement, CamBackyard, FirstP, SecondP, TipMenu;
    public bool SettingsSet;
    [Header("Post")]
    public PostProcessProfile Profile;
    public AmbientOcclusion AO;
    public MotionBlur MB;
    public ChromaticAberration CA;
    public Vignette V;
    public DepthOfField DOF;
    public Grain G;
    public Bloom B;
    [Header("Other Objects Values")]
    public GameObject ExtremeLock;
    public GameObject Box_Diff1;
    public GameObject Box_Diff2, Box_Diff3, Box_Diff4, Box_Diff5, Box_Diff6, GrannyP, GrandpaP, Came, Shooty, Bats, Crossbow, Spray, B1, B2;
    public Transform PosGrannySpawn;
    public GameObject SlendrinaMenu;
    public Transform[] SlendrinaTeleportPos;
    public float TimerSlendrina;
    public float TimerSlendrinaMax;
    public GameObject HatGranny, HatGranpa, HatSlendrina;
    [Header("Purchased Objects")]
    public GameObject NMBought;
    public GameObject GrandpaBought, ExtrasBought, CustomCBought, CHBought, TrapBought, VerCBought, FlashBought, ExtrapsBought, PURCHASEDNM, PURCHASEDCC, PURCHASEDGR, PURCHASEDSH, PURCHASEDEX, PURCHASEDIM, PURCHASEDCH, PURCHASEDTRAP, PURCHASEDEXTRAPS, PURCHASEDVER, PURCHASEDFLASH, PURCHASEDHOL, HolCoverButton, ShootyCoverButton;
    [Header("Backyard Sky Box Settings")]
    public Material NormalSky;
    public Material NMSky;
    public AudioSource BuySound;
    public AudioSource BackyardBG;
    public AudioClip BNormal;
    public AudioClip BNM;
    public TMP_Text CoinAmount;
    public GameObject TextNotEnough;
    public GameObject Cam;
    /// <summary>
    /// PlayerPrefs key for the master volume; Start falls back to "Volume" when the inspector
    /// leaves it empty.
    /// </summary>
    public string PlayerPrefsTest;
    public Image BlackFade;
    [Header("Achievements")]
    public Image EX_Door;
    public Image EX_Car;
    public Image EX_Pipe;
    public Image EX_Robo;
    public Image EX_Both;
    public Image IM_Both;
    public Image NoSee;
    public Image NoWP;
    public Image NoDie;
    public Image HARD_Both;
    public Image HOL_Esc;
    public Image EASY_Escape;
    public Image EASY_Car;
    public Image NOR_Escape;
    public Image NOR_Grandpa;
    public Image NOR_Both;
    public Image TeddyCrib;
    public Image HARD_Pipe;
    public Image HARD_Car;
    public Image NOR_Robo;
    public Image HARD_BothRobo;
    public Image HARD_NoDyingBoth;
    public Image EX_RoboBoth;
    public Image EX_AllRouteNo, EX_AllRouteYes, IM_Door, IM_Car, IM_Pipe, IM_Robo, IM_NoSee, IM_NoWP, HOL_Robo, HOL_Both, HOL_AllRoutesExtrasBoth;
    public GameObject ArachnoTDis;
    public GameInputManager GINPUT;
    public GameObject FlashO;
    public GameObject LightBulbs;
    public Sprite[] OutlineExampleCount;
    public Image OutlineImageUI;
    [Header("DemoMode")]
    public GameObject[] AllOptions;
    [Header("Ingored for when demo works")]
    public GameObject TextDidntUnlockAnything;
    [SerializeField] public bool AbleToTest;

    [Header("-")]
    public GameObject Trophy;
    public AudioSource MusicMenu;
    public AudioSource BGSound;
    public GameObject SliderPreset;
    public GameObject SeedButton;
    public Menu_Seed MS;

    public GameObject FlashLightObject;
    [Header("VersionText")] public GameObject textNoticeVERControl;

    private void Start()
    {
        
        if (BlackFade != null)
        {
            // Fades the black overlay to transparent over 0.4 seconds, using scaled time because
            // ignoreTimeScale is false.
            BlackFade.CrossFadeAlpha(0, 0.4f, false);
        }
        if (MusicMenu != null)
        {
            MusicMenu.volume = 0.5f;
        }
        if (BGSound != null)
        {
            BGSound.volume = 0.7f;
        }
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        SetObject(Cam, true);
        if (Profile != null)
        {
            // Pulls each effect's settings out of the shared profile into the fields below; any
            // effect missing from the profile leaves its field null, and every later use checks
            // for null.
            Profile.TryGetSettings(out AO);
            Profile.TryGetSettings(out MB);
            Profile.TryGetSettings(out CA);
            Profile.TryGetSettings(out V);
            Profile.TryGetSettings(out DOF);
            Profile.TryGetSettings(out G);
            Profile.TryGetSettings(out B);
        }
        if (V != null)
        {
            // Vignette, grain and chromatic aberration start at zero intensity in the menu;
            // chromatic aberration is later only switched on or off by the ChaseEffect toggle, not
            // given an intensity.
            V.intensity.value = 0f;
        }
        if (G != null)
        {
            G.intensity.value = 0f;
        }
        if (CA != null)
        {
            CA.intensity.value = 0f;
        }
        if (DOF != null)
        {
            DOF.enabled.value = true;
            DOF.focalLength.value = 1f;
        }
        if (Bloom != null)
        {
            Bloom.enabled = false;
        }
        if (string.IsNullOrEmpty(PlayerPrefsTest))
        {
            PlayerPrefsTest = "Volume";
        }
        // The saved volume defaults to 1 (full) when no value exists yet.
        float volume = PlayerPrefs.GetFloat(PlayerPrefsTest, 1f);
        if (Volume != null)
        {
            // The slider is set without notify before the listener is attached, so loading does
            // not fire SetVolume; the explicit call after it applies the loaded value once to the
            // AudioListener.
            Volume.SetValueWithoutNotify(volume);
            Volume.onValueChanged.AddListener(SetVolume);
        }
        SetVolume(volume);
        
        if (GrannyP != null && PosGrannySpawn != null)
        {
            GrannyP.transform.position = PosGrannySpawn.position;
        }
        // Runs only on a first launch; NewPlayerJoin is set to 1 here, so these defaults are
        // written once and never overwrite later choices.
        if (PlayerPrefs.GetInt("NewPlayerJoin", 0) == 0)
        {
            PlayerPrefs.SetInt("NewPlayerJoin", 1);
            PlayerPrefs.SetInt("Diff", 1);
            PlayerPrefs.SetInt("FlashL", 0);
            PlayerPrefs.SetInt("GrannyWP", 0);
            PlayerPrefs.SetInt("Granny", 1);
            PlayerPrefs.SetInt("Music", 1);
            PlayerPrefs.SetInt("FOV", 1);
            PlayerPrefs.SetInt("MoreTraps", 0);
            PlayerPrefs.SetInt("Limping", 1);
            PlayerPrefs.SetInt("CURVERSION", 8);
            PlayerPrefs.SetInt("Quality", 3);
            PlayerPrefs.SetInt("OcclusionCullingOP", 1);
            PlayerPrefs.SetInt("RandomSeed", 1);
            PlayerPrefs.SetInt("SlendrinaEnemy", 0);
            PlayerPrefs.SetString("PrimaryInt_KEY", "E");
            PlayerPrefs.SetString("SecondaryInt_KEY", "F");
            PlayerPrefs.SetString("Dropping_KEY", "Space");
            PlayerPrefs.SetString("Crouch_KEY", "C");
            PlayerPrefs.SetString("WP_KEY", "Mouse0");
        }
        // "RoboDesigns" and "SPE" are reset on every start, so the Robot and SP toggles, saved to
        // them through savedToggles, start off and these options never carry over between sessions.
        PlayerPrefs.SetInt("RoboDesigns", 0);
        PlayerPrefs.SetInt("SPE", 0);
        // Order in this table does not matter for loading, but every control here is written back
        // to its key each frame by ApplyOptions, so adding a row also makes that key persistent.
        savedToggles = new MenuToggle[]
        {
            new MenuToggle(ExtraLocks, "EL"), new MenuToggle(Vsync, "V"), new MenuToggle(NM, "Textures"), new MenuToggle(Music, "Music"), new MenuToggle(Dark, "Dark"),
            new MenuToggle(Granny, "Granny"), new MenuToggle(Spider, "Arachno"), new MenuToggle(Extras, "Extras"), new MenuToggle(Trap, "PoisonTrap"),
            new MenuToggle(ExTraps, "MoreTraps"), new MenuToggle(Flash, "FlashL"), new MenuToggle(Smooth, "SmoothM"), new MenuToggle(Lights, "LightsHouse"),
            new MenuToggle(Slendrina, "SlendrinaEnemy"), new MenuToggle(Limping, "Limping"), new MenuToggle(FlashLight, "FlashLightIsOn"), new MenuToggle(Glitches, "GlitchesAndShit"),
            new MenuToggle(MotionBlur, "EFFECT_MB"), new MenuToggle(ChaseEffect, "EFFECT_CC"), new MenuToggle(AmbientOcclusion, "EFFECT_AMB"),
            new MenuToggle(NightmareFogToggle = CreateNightmareFogToggle(), "NightmareFog"), new MenuToggle(Robot, "RoboDesigns"), new MenuToggle(SP, "SPE")
        };
        // Must run before the sliders are loaded: it raises Difficulty.maxValue and
        // Grandpa.maxValue from purchases, and a Unity Slider clamps to its range, so a saved
        // Difficulty of 5 would otherwise load as 3.
        RefreshPurchases();
        if (SP != null) SP.SetIsOnWithoutNotify(false);
        if (Robot != null)
        {
            Robot.SetIsOnWithoutNotify(false);
        }
        savedSliders = new MenuSlider[]
        {
            new MenuSlider(Difficulty, "Diff"), new MenuSlider(PresetS, "PresetChoosin"), new MenuSlider(FOV, "FOV"), new MenuSlider(VersionControl, "CURVERSION"),
            new MenuSlider(Outlines, "Outlines"), new MenuSlider(CustomChase, "Chase"), new MenuSlider(Quality, "Quality"), new MenuSlider(Holiday, "Holiday"),
            new MenuSlider(Grandpa, "Grandpa"), new MenuSlider(GrannyWP, "GrannyWP")
        };
        // Missing keys read as 0, so a toggle never saved starts off.
        foreach (MenuToggle entry in savedToggles)
        {
            if (entry.Control != null)
            {
                entry.Control.SetIsOnWithoutNotify(PlayerPrefs.GetInt(entry.Key, 0) == 1);
            }
        }
        foreach (MenuSlider entry in savedSliders)
        {
            if (entry.Control != null)
            {
                // Missing keys read as 0, giving each slider its minimum option, e.g. Easy for
                // Difficulty or Off for Holiday.
                entry.Control.SetValueWithoutNotify(PlayerPrefs.GetInt(entry.Key, 0));
            }
        }
        RestoreAchievementColors();
        ApplyOptions();
        // Persists the first-run defaults and the RoboDesigns/SPE resets; the dirty flag is
        // cleared because everything has just been saved.
        PlayerPrefs.Save();
        preferencesDirty = false;
    }
    private void Update()
    {
        // Skips the frame loop if Start has not built the tables yet.
        if (savedToggles == null) return;
        RefreshPurchases();
        ApplyOptions();
        if (CoinAmount != null)
        {
            CoinAmount.text = PlayerPrefs.GetFloat("Coins", 0f).ToString();
        }
        // Escape only leaves the options panel when settings were opened through OnClickPlay and
        // the seed field is not being typed in, so editing a seed does not close the panel.
        if (Input.GetKeyDown(KeyCode.Escape) && SettingsSet && SecondP != null && SecondP.activeSelf && (MS == null || !MS.IsTypingSeed))
        {
                OnClickSound();
                SetObject(SecondP, false);
                SetObject(TipMenu, false);
                SetObject(FirstP, true);
                SetObject(CamHallway, true);
                SetObject(CamBackyard, false);
                SetObject(CamBasement, false);
                SetObject(ArachnoTDis, false);
                SettingsSet = false;
        }
        // Test-only coin grant: with AbleToTest set, holding G, F9 and Right Shift while pressing
        // J adds 15 coins, flushed by the dirty check below.
        if (AbleToTest && Input.GetKey(KeyCode.G) && Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.F9) && Input.GetKey(KeyCode.RightShift))
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins", 0f) + 15f);
            preferencesDirty = true;
        }
        if (preferencesDirty)
        {
            PlayerPrefs.Save();
            preferencesDirty = false;
        }
    }
    /// <summary>
    /// Clones the Lights option row as an extra "Nightmare Fog" toggle under the same parent and
    /// returns its Toggle, or null when Lights is missing, in which case the table entry is skipped
    /// by its null checks.
    /// </summary>
    private Toggle CreateNightmareFogToggle()
    {
        if (Lights == null) return null;
        GameObject option = Instantiate(Lights.gameObject, Lights.transform.parent);
        option.name = "Option_NightmareFog";
        RectTransform anchor = (RectTransform)Lights.transform;
        RectTransform row = (RectTransform)option.transform;
        // FOV and Quality are moved to the Outlines slider's height, or to 242 when Outlines is
        // missing, and the new row is placed 142 units above Lights, both on the anchored y axis.
        float slotY = Outlines != null ? ((RectTransform)Outlines.transform).anchoredPosition.y : 242f;
        Slider[] shifted = { FOV, Quality };
        for (int i = 0; i < shifted.Length; i++)
        {
            if (shifted[i] == null) continue;
            RectTransform slider = (RectTransform)shifted[i].transform;
            slider.anchoredPosition = new Vector2(slider.anchoredPosition.x, slotY);
        }
        row.anchoredPosition = new Vector2(0f, anchor.anchoredPosition.y + 142f);

        // The clone keeps the Lights row's children, so its label and description are found by
        // these child names and relabelled; missing children are skipped.
        Transform textTransform = option.transform.Find("TextOption");
        TMP_Text text;
        if (textTransform != null && textTransform.TryGetComponent(out text)) text.text = "Nightmare Fog";
        Transform descTransform = option.transform.Find("Desc");
        if (descTransform != null)
        {
            TMP_Text desc;
            if (descTransform.TryGetComponent(out desc)) desc.text = "Fills the whole house with red fog. Needs Nightmare textures.";
            // The hover component shows the description object and is given SecondP, the options
            // panel.
            HoverTextActivato hover = option.AddComponent<HoverTextActivato>();
            hover.T = descTransform.gameObject;
            hover.SecondP = SecondP;
        }

        Toggle toggle = option.GetComponent<Toggle>();
        // Replacing the event drops any listeners copied from the Lights row, so toggling
        // Nightmare Fog only plays the click sound and does not drive the Lights option.
        toggle.onValueChanged = new Toggle.ToggleEvent();
        toggle.onValueChanged.AddListener(_ => OnClickSound());
        return toggle;
    }
    /// <summary>
    /// Called every frame from Update and again from PlayLoad; it enforces option rules, saves
    /// every table entry through SaveInt, then pushes the values into labels, scene objects, render
    /// settings and post effects.
    /// </summary>
    private void ApplyOptions()
    {
        int diff = SliderInt(Difficulty, 0, 5);
        // Difficulty 3 and above (Extreme, Impossible, Hollow) forces Granny, Extra Locks and Dark
        // on and greys them out; below 3 they become editable again but keep their current state.
        bool hard = diff >= 3;
        Toggle[] hardLocked = { Granny, ExtraLocks, Dark };
        for (int i = 0; i < hardLocked.Length; i++)
        {
            if (hardLocked[i] == null) continue;
            hardLocked[i].interactable = !hard;
            if (hard)
            {
                hardLocked[i].SetIsOnWithoutNotify(true);
            }
        }

        // Extras can only be used on version 8; any other version turns it off without firing its
        // event.
        int ver = SliderInt(VersionControl, 0, 8);
        if (Extras != null)
        {
            Extras.interactable = ver == 8;
            if (ver != 8)
            {
                Extras.SetIsOnWithoutNotify(false);
            }
        }
        // Nightmare Fog depends on the NM toggle: turning NM off also clears and locks the fog
        // option.
        if (NightmareFogToggle != null)
        {
            NightmareFogToggle.interactable = IsOn(NM);
            if (!IsOn(NM))
            {
                NightmareFogToggle.SetIsOnWithoutNotify(false);
            }
        }
        // These writes come after the rules above, so forced or cleared values are what get saved.
        foreach (MenuToggle entry in savedToggles)
        {
            if (entry.Control != null)
            {
                SaveInt(entry.Key, entry.Control.isOn ? 1 : 0);
            }
        }
        foreach (MenuSlider entry in savedSliders)
        {
            if (entry.Control != null)
            {
                SaveInt(entry.Key, Mathf.RoundToInt(entry.Control.value));
            }
        }

        // Each name array is indexed by a value SliderInt clamps to that array's range (0–5 here,
        // six names), so the array length and clamp bounds must change together.
        SetText(Diff_Text, "Difficulty - " + new[] {"Easy", "Normal", "Hard", "Extreme", "Impossible", "Hollow"}[diff]);
        GameObject[] diffBoxes = { Box_Diff1, Box_Diff2, Box_Diff3, Box_Diff4, Box_Diff5, Box_Diff6 };
        for (int i = 0; i < diffBoxes.Length; i++)
        {
            SetObject(diffBoxes[i], i == diff);
        }
        SetObject(GrannyP, IsOn(Granny));
        SetObject(ExtremeLock, IsOn(ExtraLocks));
        RenderSettings.fog = IsOn(Dark);

        // 0 hides Grandpa, 1 shows him with the cane, 2 with the shotgun; 2 is only reachable once
        // SH_BOUGHT raises the slider maximum.
        int grandpa = SliderInt(Grandpa, 0, 2);
        SetObject(GrandpaP, grandpa != 0);
        SetObject(Came, grandpa == 1);
        SetObject(Shooty, grandpa == 2);
        SetText(Grandpa_Text, new[] {"Grandpa (off)", "Grandpa (on with cane)", "Grandpa (on with shotgun)"}[grandpa]);

        int weapon = SliderInt(GrannyWP, 0, 2);
        SetObject(Bats, weapon == 0);
        SetObject(Crossbow, weapon == 1);
        SetObject(Spray, weapon == 2);
        SetText(GrannyWP_Text, "Granny's weapon (" + new[] {"Bat", "Crossbow", "Pepper spray"}[weapon] + ")");


        int preset = SliderInt(PresetS, 0, 6);
        // Values 0 and 1 name the modes; higher values show a preset number one lower, e.g. 4
        // displays "3" and 6 displays "5".
        SetText(Preset_Text, "Item Preset Chooser (" + (preset == 0 ? "in order" : preset == 1 ? "random" : (preset - 1).ToString()) + ")");

        int fov = SliderInt(FOV, 0, 7);
        // Each step adds 5 degrees to 60, e.g. step 4 gives "80f"; step 1 is 65 and gets the
        // default wording instead.
        SetText(FOV_Text, fov != 1 ? "Field of view (" + (60 + 5 * fov).ToString() + "f)" : "Field of view (65f - Default)");
        SetText(Ver_Text, "Game Version (1." + ver.ToString() + ")");

        int outline = SliderInt(Outlines, 0, 10);
        SetText(Outine_Text, "Outlines (" + new[] {"off", "yellow", "orange", "red", "magenta", "purple", "blue", "cyan", "green", "lime", "black"}[outline] + ")");
        // The example sprite only changes when the array has an entry for this outline index;
        // otherwise the previous sprite stays.
        if (OutlineImageUI != null && OutlineExampleCount != null && outline < OutlineExampleCount.Length)
        {
            OutlineImageUI.sprite = OutlineExampleCount[outline];
        }
        SetText(Ghase_Text, "Chase Music (" + new[] {"default", "1.7.9.3", "Granny 2", "Granny 3"}[SliderInt(CustomChase, 0, 3)] + ")");

        int quality = SliderInt(Quality, 0, 3);
        SetText(Quality_Text, "Texture quality (" + new[] {"very low", "low", "medium", "high"}[quality] + ")");
        if (appliedQuality != quality)
        {
            QualitySettings.SetQualityLevel(quality);
            appliedQuality = quality;
        }
        // VSync is re-applied every frame: one sync per frame when on, none when off.
        QualitySettings.vSyncCount = IsOn(Vsync) ? 1 : 0;

        int holiday = SliderInt(Holiday, 0, 7);
        SetText(Holiday_Text, "H.D : " + new[] {"Off", "Halloween", "Christmas", "Valentines", "St. Patrick", "Easter", "Pride", "Summer"}[holiday]);
        // Every holiday except Off shows the same hat objects; the chosen holiday only affects the
        // label here.
        SetObject(HatGranny, holiday != 0);
        SetObject(HatGranpa, holiday != 0);
        SetObject(HatSlendrina, holiday != 0);
        // The Flash toggle swaps which control is visible: the seed button when on, the preset
        // slider when off.
        SetObject(SeedButton, IsOn(Flash));
        SetObject(SliderPreset, !IsOn(Flash));
        SetObject(SlendrinaMenu, IsOn(Slendrina));
        SetObject(FlashLightObject, IsOn(FlashLight));
        SetObject(LightBulbs, IsOn(Lights));
        SetObject(MusicG, IsOn(Music));
        SetObject(B1, !IsOn(NM));
        SetObject(B2, IsOn(NM));
        // NM also swaps the skybox material and the B1/B2 objects.
        RenderSettings.skybox = IsOn(NM) ? NMSky : NormalSky;


        if (BackyardBG != null)
        {
            AudioClip clip = IsOn(NM) ? BNM : BNormal;
            // Only reassigns the clip when it differs; this does not start or restart playback.
            if (BackyardBG.clip != clip)
            {
                BackyardBG.clip = clip;
            }
        }
        if (CA != null)
        {
            CA.enabled.value = IsOn(ChaseEffect);
        }
        if (AO != null)
        {
            AO.enabled.value = IsOn(AmbientOcclusion);
        }
        if (MB != null)
        {
            MB.enabled.value = IsOn(MotionBlur);
        }
    }
    /// <summary>
    /// Turns the purchase keys into menu state: slider ranges, bought markers and cover buttons; it
    /// runs in Start, each Update and after a successful Buy.
    /// </summary>
    private void RefreshPurchases()
    {
        bool impossible = PlayerPrefs.GetInt("IM_BOUGHT", 0) == 1;
        // Hollow requires Impossible as well, so with HO_BOUGHT alone the maximum stays 3; with
        // both it is 5, with only IM it is 4.
        bool hollow = impossible && PlayerPrefs.GetInt("HO_BOUGHT", 0) == 1;
        if (Difficulty != null)
        {
            Difficulty.maxValue = hollow ? 5f : impossible ? 4f : 3f;
        }
        SetObject(PURCHASEDIM, impossible);
        SetObject(PURCHASEDHOL, hollow);
        // The Hollow cover button stays visible until Impossible is bought.
        SetObject(HolCoverButton, !impossible);
        bool grandpaBought = PlayerPrefs.GetInt("SH_BOUGHT", 0) == 1;
        if (Grandpa != null)
        {
            Grandpa.maxValue = grandpaBought ? 2f : 1f;
        }
        SetObject(PURCHASEDSH, grandpaBought);
        ShowPurchase("NM_BOUGHT", NMBought, PURCHASEDNM);
        ShowPurchase("GRANDPA_BOUGHT", GrandpaBought, PURCHASEDGR);
        ShowPurchase("EXTRAS_BOUGHT", ExtrasBought, PURCHASEDEX);
        ShowPurchase("CC_BOUGHT", CustomCBought, PURCHASEDCC);
        ShowPurchase("CH_BOUGHT", CHBought, PURCHASEDCH);
        ShowPurchase("TRAP_BOUGHT", TrapBought, PURCHASEDTRAP);
        ShowPurchase("EXTRAPS_BOUGHT", ExtrapsBought, PURCHASEDEXTRAPS);
        ShowPurchase("FLASH_BOUGHT", FlashBought, PURCHASEDFLASH);
        ShowPurchase("VERC_BOUGHT", VerCBought, PURCHASEDVER);
        // The shotgun cover follows GRANDPA_BOUGHT, not SH_BOUGHT, and disappears once Grandpa is
        // bought.
        SetObject(ShootyCoverButton, PlayerPrefs.GetInt("GRANDPA_BOUGHT", 0) != 1);
        SetObject(textNoticeVERControl, PlayerPrefs.GetInt("VERC_BOUGHT", 0) == 1);
        // The Slendrina option is only ever switched on here, once SlendrinaUnlock is 1; nothing
        // in this method hides it again.
        if (Slendrina != null && PlayerPrefs.GetInt("SlendrinaUnlock", 0) == 1)
        {
            SetObject(Slendrina.gameObject, true);
        }
    }
    /// <summary>
    /// Shows or hides both the option and its bought marker from one stored flag, where only the
    /// value 1 counts as bought.
    /// </summary>
    private static void ShowPurchase(string key, GameObject option, GameObject purchased)
    {
        bool bought = PlayerPrefs.GetInt(key, 0) == 1;
        SetObject(option, bought);
        SetObject(purchased, bought);
    }
    /// <summary>
    /// Runs once in Start; achievement images are only tinted green, never reset, so they keep
    /// whatever colour they were given otherwise.
    /// </summary>
    private void RestoreAchievementColors()
    {
        Achievement(EX_Door, "EX_Door");
        Achievement(EX_Car, "EX_Car");
        Achievement(EX_Pipe, "EX_Pipe");
        Achievement(EX_Robo, "EX_Robo");
        Achievement(EX_Both, "EX_Both");
        Achievement(IM_Both, "IM_Both");
        Achievement(NoSee, "Unseen");
        Achievement(NoWP, "NoWP");
        Achievement(NoDie, "NoDie");
        Achievement(HARD_Both, "HARD_Both");
        Achievement(HOL_Esc, "HOL_Esc");
        Achievement(EASY_Escape, "EASY_Escape");
        Achievement(EASY_Car, "EASY_Car");
        Achievement(NOR_Escape, "NOR_Escape");
        Achievement(NOR_Grandpa, "NOR_Grandpa");
        Achievement(NOR_Both, "NOR_Both");
        // The teddy crib image is tied to the SlendrinaUnlock key rather than a key of its own
        // name.
        Achievement(TeddyCrib, "SlendrinaUnlock");
        Achievement(HARD_Pipe, "HARD_Pipe");
        Achievement(HARD_Car, "HARD_Car");
        Achievement(NOR_Robo, "NOR_Robo");
        Achievement(HARD_BothRobo, "HARD_BothRobo");
        Achievement(HARD_NoDyingBoth, "HARD_NoDyingBoth");
        Achievement(EX_RoboBoth, "EX_BothRobo");
        Achievement(EX_AllRouteNo, "EX_AllRouteNo");
        Achievement(EX_AllRouteYes, "EX_AllRouteYes");
        Achievement(IM_Door, "IM_Door");
        Achievement(IM_Car, "IM_Car");
        Achievement(IM_Pipe, "IM_Pipe");
        Achievement(IM_Robo, "IM_Robo");
        Achievement(IM_NoSee, "IM_NoSee");
        Achievement(IM_NoWP, "IM_NoWP");
        Achievement(HOL_Robo, "HOL_Robo");
        Achievement(HOL_Both, "HOL_Both");
        Achievement(HOL_AllRoutesExtrasBoth, "HOL_AllRoutesExtrasBoth");
        if (PlayerPrefs.GetInt("HOL_AllRoutesExtrasBoth", 0) == 1)
        {
            SetObject(Trophy, true);
        }
    }
    private static void Achievement(Image image, string key)
    {
        if (image != null && PlayerPrefs.GetInt(key, 0) == 1)
        {
            image.color = Color.green;
        }
    }
    /// <summary>
    /// Skips the write when the stored value (0 if missing) already matches, so the every-frame
    /// save loop only marks the prefs dirty on a real change.
    /// </summary>
    private void SaveInt(string key, int value)
    {
        if (PlayerPrefs.GetInt(key, 0) == value) return;
        PlayerPrefs.SetInt(key, value);
        preferencesDirty = true;
    }
    private static bool IsOn(Toggle toggle)
    {
        return toggle != null && toggle.isOn;
    }
    /// <summary>
    /// A missing slider reads as its minimum; otherwise the value is rounded then clamped, e.g. 2.6
    /// becomes 3 and 7 with max 5 becomes 5, keeping array indexes in range.
    /// </summary>
    private static int SliderInt(Slider slider, int min, int max)
    {
        return slider == null ? min : Mathf.Clamp(Mathf.RoundToInt(slider.value), min, max);
    }
    /// <summary>
    /// The activeSelf check avoids calling SetActive with the state an object already has, since
    /// this runs many times per frame.
    /// </summary>
    private static void SetObject(GameObject item, bool active)
    {
        if (item != null && item.activeSelf != active) item.SetActive(active);
    }
    private static void SetText(TMP_Text text, string value)
    {
        if (text != null && text.text != value) text.text = value;
    }
    /// <summary>
    /// Listener for the volume slider; it writes the float key directly without marking
    /// preferencesDirty, so the value is stored by the next save from another path.
    /// </summary>
    private void SetVolume(float volume)
    {
        AudioListener.volume = volume;
        PlayerPrefs.SetFloat(PlayerPrefsTest, volume);
    }

    /// <summary>
    /// Deducts the price and sets the key to 1 only when coins cover it, e.g. 10 coins buying
    /// Impossible (10) leaves 0; it then refreshes the menu and saves at once. Buying again deducts
    /// the price again.
    /// </summary>
    private void Buy(string key, float price)
    {
        float coins = PlayerPrefs.GetFloat("Coins", 0f);
        if (coins >= price)
        {
            PlayerPrefs.SetFloat("Coins", coins - price);
            PlayerPrefs.SetInt(key, 1);
            if (BuySound != null)
            {
                BuySound.Play();
            }
            RefreshPurchases();
            PlayerPrefs.Save();
        }
        else if (TextNotEnough != null)
        {
            // On too few coins, a TextManager on the warning object is told to Add before the
            // warning is shown, if that component exists.
            TextManager noCoins = TextNotEnough.GetComponent<TextManager>();
            if (noCoins != null) noCoins.Add();
            SetObject(TextNotEnough, true);
        }
    }
    public void AttemptBuy_NM()
    {
        Buy("NM_BOUGHT", 3f);
    }
    public void AttemptBuy_GR()
    {
        Buy("GRANDPA_BOUGHT", 5f);
    }
    public void AttemptBuy_SH()
    {
        Buy("SH_BOUGHT", 5f);
    }
    public void AttemptBuy_IM()
    {
        Buy("IM_BOUGHT", 10f);
    }
    public void AttemptBuy_EX()
    {
        Buy("EXTRAS_BOUGHT", 5f);
    }
    public void AttemptBuy_CC()
    {
        Buy("CC_BOUGHT", 4f);
    }
    public void AttemptBuy_CH()
    {
        Buy("CH_BOUGHT", 3f);
    }
    public void AttemptBuy_TRAP()
    {
        Buy("TRAP_BOUGHT", 3f);
    }
    public void AttemptBuy_EXTRAPS()
    {
        Buy("EXTRAPS_BOUGHT", 7f);
    }
    public void AttemptBuy_ROBO()
    {
        Buy("ROBO_BOUGHT", 6f);
    }
    public void AttemptBuy_FLASH()
    {
        Buy("FLASH_BOUGHT", 15f);
    }
    public void AttemptBuy_VERC()
    {
        Buy("VERC_BOUGHT", 8f);
    }
    public void AttemptBuy_HO()
    {
        Buy("HO_BOUGHT", 20f);
    }
    public void OnClickSound()
    {
        if (Sounds != null && SwitchToggle != null)
        {
            Sounds.PlayOneShot(SwitchToggle);
        }
    }

    /// <summary>
    /// Marks the options panel as open so Update's Escape handling may close it.
    /// </summary>
    public void OnClickPlay()
    {
        SettingsSet = true;
    }
    /// <summary>
    /// Saves the current options immediately, then loads the game scene after a 3.5 second wait;
    /// the loading flag makes repeated calls do nothing.
    /// </summary>
    public void PlayLoad()
    {
        if (loading) return;
        loading = true;
        SettingsSet = false;
        Cursor.visible = false;
        ApplyOptions();
        PlayerPrefs.Save();
        StartCoroutine(Timerloading());
    }

    IEnumerator Timerloading()
    {
        yield return new WaitForSeconds(3.5f);
        SceneManager.LoadScene("Scene");
    }

    /// <summary>
    /// Saves preferences before calling Application.Quit, which does nothing in the Editor.
    /// </summary>
    public void OnApplicationQuit()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }

    /// <summary>
    /// Quits the application when the input manager is assigned but its object or component is
    /// disabled; with no manager assigned nothing happens.
    /// </summary>
    public void LoadGame()
    {
        if (GINPUT != null)
        {
            if (!GINPUT.gameObject.activeSelf || !GINPUT.enabled)
            {
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Passes the trophy id to the GameJolt Trophies.Unlock call with no completion callback.
    /// </summary>
    public void UnlockTrophy(int t)
    {
        Trophies.Unlock(t, null);
    }

}
