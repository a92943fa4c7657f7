/*
 * Runs the in-game pause menu. Escape pauses by freezing time, showing the cursor and pausing the
 * listed audio sources, and it resumes the same way in reverse. While paused, V toggles a panel
 * that reports the current run's settings, read from PlayerPrefs. The volume and sensitivity
 * sliders load their values from PlayerPrefs and write them back. The scene-loading methods clear
 * the pause state before they load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Paused : MonoBehaviour
{
	/// <summary>
	/// Static, so it keeps its value across scene loads; Start and each scene-loading method reset
	/// it to false.
	/// </summary>
	public static bool IsPaused;
	public GameObject pauseMenu;
	public Slider SensSlider;
	public Slider Volume;
	public string PlayerPrefsTest;
	public PlayerStatus PlayerStatus;
	public AudioSource ClickSound;
	public PlayerStatus PS;
	public AudioSource[] AudiosAffected;
	public GameObject KeyBindMenu;
	public GameObject ResMenu;
	public GameObject EscMenu;
	public GameObject MenuData;
	public ObjectsManager OM;
	public TMPro.TMP_Text Data_Diff;
	public TMPro.TMP_Text Data_Granny;
	public TMPro.TMP_Text Data_Grandpa;
	public TMPro.TMP_Text Data_Extras;
	public TMPro.TMP_Text Data_ExtraTraps;
	public TMPro.TMP_Text Data_Preset;
	public TMPro.TMP_Text Data_S;
	public TMPro.TMP_Text Data_G;
	public GameObject SeedSysMain;
	public GameObject SeedSysExtra;
	public GameObject SeedSys17;
	public GameObject SeedSys16;
	public GameObject SeedSys15;
	public GameObject SeedSys14;
	public GameObject SeedSys13;
	public GameObject SeedSys12;
	public GameObject SeedSys11;
	public GameObject SeedSys10;

    /// <summary>
    /// Lookup tables indexed by stored PlayerPrefs ints; RefreshRunData clamps every index into
    /// range, so an out-of-range stored value shows the first or last name.
    /// </summary>
    private static readonly string[] PresetNames = new[] { "One", "Two", "Three", "Four", "Five" };
    private static readonly string[] DifficultyNames = new[] { "Easy", "Normal", "Hard", "Extreme", "Impossible", "Hollow" };
    private static readonly string[] GrannyWeaponNames = new[] { "On", "Crossbow", "Spray" };
    private static readonly string[] GrandpaWeaponNames = new[] { "Off", "On (Cane)", "On (Shotgun)" };

    private void Start()
    {
        IsPaused = false;

        if (string.IsNullOrEmpty(PlayerPrefsTest))
        {
            PlayerPrefsTest = "Volume";
        }

        float currentVolume = PlayerPrefs.GetFloat(PlayerPrefsTest, 1f);

        // The saved value is set without notify before the listener is added, so loading it does
        // not fire SetVolume through the slider; the call below applies it even when no slider is
        // assigned.
        if (Volume != null)
        {
            Volume.SetValueWithoutNotify(currentVolume);
            Volume.onValueChanged.AddListener(SetVolume);
        }

        SetVolume(currentVolume);

		SetPanel(pauseMenu, false);

        if (SensSlider != null)
        {
            // Falls back to 2 when no sensitivity has been saved yet.
            SensSlider.SetValueWithoutNotify(PlayerPrefs.GetFloat("sensitivity", 2f));
        }
    }

    /// <summary>
    /// Sets volume globally through AudioListener and stores it under the configured key; disk
    /// writes happen on later PlayerPrefs.Save calls, such as those in the scene-loading methods.
    /// </summary>
    private void SetVolume(float volume)
    {
        AudioListener.volume = volume;
        PlayerPrefs.SetFloat(PlayerPrefsTest, volume);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape resumes only when the key-bind, escape and resolution panels are all hidden,
            // and pauses only when the escape and resolution panels are hidden.
            if (IsPaused)
            {
                if (!Visible(KeyBindMenu) && !Visible(EscMenu) && !Visible(ResMenu))
                {
                    ResumeGame();
                }
            }
            else if (!Visible(EscMenu) && !Visible(ResMenu))
            {
                PauseGame();
            }
        }

        // Runs every frame, so a listed source started while paused is paused again on the next
        // frame.
        if (AudiosAffected != null)
        {
            foreach (AudioSource audioSource in AudiosAffected)
            {
                if (audioSource != null)
                {
                    if (IsPaused)
                    {
                        audioSource.Pause();
                    }
                    else
                    {
                        audioSource.UnPause();
                    }
                }
            }
        }

        // V toggles the run-data panel only while paused and with no other sub-panel open.
        if (Input.GetKeyDown(KeyCode.V) && IsPaused && !Visible(KeyBindMenu) && !Visible(EscMenu) && !Visible(ResMenu))
        {
            SetPanel(MenuData, !Visible(MenuData));
        }

        // Refreshed every frame while shown; SetLabel skips unchanged text so the labels are not
        // reassigned each frame.
        if (Visible(MenuData))
        {
            RefreshRunData();
        }
    }

    /// <summary>
    /// Missing keys fall back to defaults, e.g. with no "Diff" key the index is 1 and the label
    /// reads "Difficulty : Normal".
    /// </summary>
    private void RefreshRunData()
    {
        SetLabel(Data_Diff, "Difficulty : " + DifficultyNames[Mathf.Clamp(PlayerPrefs.GetInt("Diff", 1), 0, DifficultyNames.Length - 1)]);
        // A Granny value of 0 shows Off whatever GrannyWP holds; any other value shows the weapon
        // GrannyWP selects.
        SetLabel(Data_Granny, PlayerPrefs.GetInt("Granny", 1) == 0
            ? "Granny : Off"
            : "Granny : " + GrannyWeaponNames[Mathf.Clamp(PlayerPrefs.GetInt("GrannyWP", 0), 0, GrannyWeaponNames.Length - 1)]);
        SetLabel(Data_Grandpa, "Grandpa : " + GrandpaWeaponNames[Mathf.Clamp(PlayerPrefs.GetInt("Grandpa", 0), 0, GrandpaWeaponNames.Length - 1)]);
        SetLabel(Data_Extras, "Extras : " + PrefOn("Extras"));
        SetLabel(Data_ExtraTraps, "Extra Traps : " + PrefOn("MoreTraps"));
        SetLabel(Data_S, "Slendrina : " + PrefOn("SlendrinaEnemy"));
        SetLabel(Data_G, "Glitches : " + PrefOn("GlitchesAndShit"));

        // With FlashL set to 1 the bottom label shows a seed instead of the preset.
        if (PlayerPrefs.GetInt("FlashL", 0) == 1)
        {
            GameObject[] systems = { SeedSys10, SeedSys11, SeedSys12, SeedSys13, SeedSys14, SeedSys15, SeedSys16, SeedSys17, SeedSysMain };
            // Defaults to 8, which is SeedSysMain; e.g. 0 selects SeedSys10, and values above 8
            // clamp to 8.
            int version = Mathf.Clamp(PlayerPrefs.GetInt("CURVERSION", 8), 0, systems.Length - 1);
            // At index 8 with Extras on, SeedSysExtra is used in place of SeedSysMain.
            GameObject active = version == 8 && PlayerPrefs.GetInt("Extras", 0) == 1 ? SeedSysExtra : systems[version];
            SeedManager seed = active != null ? active.GetComponent<SeedManager>() : null;
            // Without a SeedManager, Data_Preset keeps its previous text.
            if (seed != null)
            {
                SetLabel(Data_Preset, "Seed : " + seed.Seed);
                return;
            }
        }
        else if (OM != null)
        {
            // The preset value is rounded then clamped, e.g. 2.6 rounds to 3 and shows "Four".
            SetLabel(Data_Preset, "Preset : " + PresetNames[Mathf.Clamp(Mathf.RoundToInt(OM.PresetChoosenCurrent), 0, PresetNames.Length - 1)]);
        }
    }

    public void PauseGame()
    {
        SetPanel(pauseMenu, true);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
        // A zero time scale stops time-scaled motion and physics, but Update still runs, so the
        // key handling keeps working.
        Time.timeScale = 0f;
        IsPaused = true;
        if (ClickSound != null) ClickSound.volume = 1f;
    }

    public void ResumeGame()
    {
        SetPanel(pauseMenu, false);
        Cursor.visible = false;
        Time.timeScale = 1f;
        IsPaused = false;
    }

    public void GoToMainMenu()
    {
        // Time.timeScale persists across scene loads, so it is reset before loading; Save flushes
        // pending settings such as volume.
        Time.timeScale = 1f;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
        IsPaused = false;
        PlayerPrefs.Save();
        SceneManager.LoadScene("Menu");
    }

    public void RestartP()
    {
        // Same reset as GoToMainMenu, but it reloads the gameplay scene with the cursor hidden.
        Time.timeScale = 1f;
        Cursor.visible = false;
        IsPaused = false;
        PlayerPrefs.Save();
        SceneManager.LoadScene("Scene");
    }

    /// <summary>
    /// Saves the slider's current value right away; does nothing when no slider is assigned.
    /// </summary>
    public void SensitivitySlider()
    {
        if (SensSlider != null)
        {
            PlayerPrefs.SetFloat("sensitivity", SensSlider.value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// A null panel counts as hidden, so an unassigned panel never blocks pausing or the V toggle.
    /// </summary>
    private static bool Visible(GameObject item)
    {
        return item != null && item.activeSelf;
    }

    /// <summary>
    /// Calls SetActive only when the state actually changes; null is ignored.
    /// </summary>
    private static void SetPanel(GameObject item, bool active)
    {
        if (item != null && item.activeSelf != active)
        {
            item.SetActive(active);
        }
    }

    /// <summary>
    /// Any nonzero value counts as On; a missing key reads as 0, shown as Off.
    /// </summary>
    private static string PrefOn(string key)
    {
        return PlayerPrefs.GetInt(key, 0) != 0 ? "On" : "Off";
    }

    private static void SetLabel(TMPro.TMP_Text label, string value)
    {
        if (label != null && label.text != value)
        {
            label.text = value;
        }
    }
}
