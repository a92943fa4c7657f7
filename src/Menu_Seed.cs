/*
 * Menu seed controls backed by PlayerPrefs: an integer field stored under SeedPrefKey and a random
 * toggle stored under RandomSeed. Start loads both and leaves the field read-only; BeginTypingSeed
 * unlocks it unless random is on, and Enter or Escape in Update calls ExitTypingModeAndSave, which
 * parses, stores and relocks it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Menu_Seed : MonoBehaviour
{
    public bool IsTypingSeed;

    public TMP_InputField SeedInput;
    public Toggle RandomToggle;

    public string SeedPrefKey = "GameSeed";

    public GameObject SavingOrNo;

    void Start()
    {
        if (string.IsNullOrEmpty(SeedPrefKey)) SeedPrefKey = "GameSeed";

        if (SeedInput != null)
        {
            SeedInput.contentType = TMP_InputField.ContentType.IntegerNumber;
            // Nine digits stay below int.MaxValue (2147483647), so typed values always fit an int.
            SeedInput.characterLimit = 9;

            SeedInput.text = PlayerPrefs.GetInt(SeedPrefKey, 0).ToString();
            SeedInput.interactable = false;
        }

        if (RandomToggle != null)
        {
            RandomToggle.SetIsOnWithoutNotify(PlayerPrefs.GetInt("RandomSeed", 0) == 1);
        }
    }

    void Update()
    {
        int randomValue = (RandomToggle != null && RandomToggle.isOn) ? 1 : 0;
        // Writes only when the stored value differs, so Save is not called every frame.
        if (PlayerPrefs.GetInt("RandomSeed", 0) != randomValue)
        {
            PlayerPrefs.SetInt("RandomSeed", randomValue);
            PlayerPrefs.Save();
        }

        if (IsTypingSeed)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape))
            {
                ExitTypingModeAndSave();
            }
        }

        if (SavingOrNo != null)
        {
            // SavingOrNo is shown only while typing.
            SavingOrNo.SetActive(IsTypingSeed);
        }
    }

    public void BeginTypingSeed()
    {
        if (RandomToggle != null && RandomToggle.isOn) return;

        IsTypingSeed = true;

        Cursor.visible = false;

        if (SeedInput != null)
        {
            SeedInput.interactable = true;
            SeedInput.ActivateInputField();
            SeedInput.Select();
        }
    }

    public void ExitTypingModeAndSave()
    {
        IsTypingSeed = false;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;

        int seedValue = 0;
        if (SeedInput != null)
        {
            // Empty or unparsable text leaves seedValue at 0, and 0 is what gets stored.
            int.TryParse((SeedInput.text ?? "").Trim(), out seedValue);
            SeedInput.interactable = false;
        }

        PlayerPrefs.SetInt(SeedPrefKey, seedValue);
        PlayerPrefs.Save();
    }
}
