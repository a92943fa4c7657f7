/*
 * Loads five key bindings from PlayerPrefs, shows them on labels and pushes them into PickRay,
 * DoorRay, RayRemoveTraps and CrouchHolder. The menu shows one tab button at a time, chosen by
 * CurrentKeyBindTab. StartRebind enters a waiting state that disables the back buttons,
 * DetectKeyPress records keys pressed while waiting, and Enter calls ConfirmNewKey. ConfirmNewKey
 * saves the key under the current tab's PlayerPrefs name and reloads every binding.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class KeyBindManage : MonoBehaviour
{
    /// <summary>
    /// Index i in BindingKeys, Defaults, Labels() and the tab buttons refers to the same action, so
    /// the five orders must stay aligned.
    /// </summary>
    private static readonly string[] BindingKeys = { "PrimaryInt_KEY", "SecondaryInt_KEY", "Dropping_KEY", "Crouch_KEY", "WP_KEY" };
    private static readonly KeyCode[] Defaults = { KeyCode.E, KeyCode.F, KeyCode.Space, KeyCode.C, KeyCode.Mouse0 };
    /// <summary>
    /// Every KeyCode value, scanned each frame while a rebind is pending.
    /// </summary>
    private static readonly KeyCode[] DetectableKeys = (KeyCode[])System.Enum.GetValues(typeof(KeyCode));
    public GameObject PrimaryB, SecondaryB, DropB, CrouchB, ShootB;
    public KeyCode PrimaryInteraction, SecondaryInteraction, Dropping, Crouching, Shooting;
    public float CurrentKeyBindTab = 0;
    public List<KeyCode> allowedKeys;
    public bool WaitingForKey;
    public KeyCode NewKey;
    public GameObject KeyBindMenu;
    public Button RebindPrimaryB, RebindSecondaryB, RebindDropB, RebindCrouchB, RebindShootB;
    public GameObject PressEnterText;
    public Button[] BackButton;

    public PickRay PickRay;

    public DoorRay DoorRay;

    public CrouchHolder CrouchHolder;

    public RayRemoveTraps BearRay;

    // Labels
    public TMP_Text PrimaryText, SecondaryText, DropText, CrouchText, ShootText;

    private void Start()
    {
        LoadBindings();
    }

    private void LoadBindings()
    {
        KeyCode[] result = new KeyCode[5];
        TMP_Text[] labels = Labels();
        for(int i = 0; i<BindingKeys.Length; i++)
        {
            // A missing pref yields the default's name, and a stored string that does not parse as
            // a KeyCode also falls back to the default.
            if(!System.Enum.TryParse(PlayerPrefs.GetString(BindingKeys[i], Defaults[i].ToString()), out result[i]))
            {
                result[i] = Defaults[i];
            }
            if(labels[i] != null)
            {
                labels[i].text = result[i].ToString();
            }
        }
        PrimaryInteraction = result[0];
        SecondaryInteraction = result[1];
        Dropping = result[2];
        Crouching = result[3];
        Shooting = result[4];
        // Each consumer is optional; null references are skipped, and the others still get their
        // keys.
        if(PickRay != null)
        {
            PickRay.MainInteract = result[0];
            PickRay.DropKey = result[2];
            PickRay.ShootKey = result[4];
        }
        if(DoorRay != null)
        {
            DoorRay.InteractKey = result[0];
        }
        if(BearRay != null)
        {
            BearRay.KeyInteract = result[1];
        }
        if(CrouchHolder != null)
        {
            CrouchHolder.CrouchKey = result[3];
        }
    }

    private void Update()
    {
        // Tabs
        GameObject[] tabButtons = { PrimaryB, SecondaryB, DropB, CrouchB, ShootB};
        // Rounded and clamped so any value still picks a valid tab; e.g. 4.6 rounds to 5 and
        // clamps to 4.
        int activeTab = Mathf.Clamp(Mathf.RoundToInt(CurrentKeyBindTab), 0, 4);
        for(int i = 0; i<tabButtons.Length; i++)
        {
            // SetActive is called only when the state actually differs, not every frame.
            if(tabButtons[i] != null && tabButtons[i].activeSelf != (i == activeTab)) { tabButtons[i].SetActive(i == activeTab); }
        }
        if(WaitingForKey) { DetectKeyPress(); }
    }

    public void StartRebind(int i)
    {
        // A second request while one is pending is ignored.
        if(WaitingForKey) { return; }
        WaitingForKey = true;
        NewKey = KeyCode.None;
        // The back buttons stay disabled until ConfirmNewKey re-enables them.
        SetBackButtons(false);
        TMP_Text targetLabel = Labels()[Mathf.Clamp(Mathf.RoundToInt(CurrentKeyBindTab), 0, 4)];
        if(targetLabel != null) { targetLabel.text = "Press a key..."; }
    }

    public void DetectKeyPress()
    {
        // If several keys go down in one frame, the last one in enum order wins, unless Enter is
        // among them earlier in the scan.
        foreach(KeyCode key in DetectableKeys)
        {
            if(!Input.GetKeyDown(key)) { continue; }
            // Enter and keypad Enter confirm the choice once a key is chosen, so they can never be
            // bound themselves.
            if(key == KeyCode.Return || key == KeyCode.KeypadEnter) { ConfirmNewKey(); return; }
            // Overwritten by each later press until Enter confirms it.
            NewKey = key;
            if(PressEnterText != null) { PressEnterText.SetActive(true); }
            TMP_Text targetLabel = Labels()[Mathf.Clamp(Mathf.RoundToInt(CurrentKeyBindTab), 0, 4)];
            if(targetLabel != null) { targetLabel.text = key.ToString(); }
        }
    }

    public void ConfirmNewKey()
    {
        // Enter pressed before any key is chosen does nothing, and waiting continues.
        if(NewKey == KeyCode.None) { return; }
        WaitingForKey = false;
        int targetIndex = Mathf.Clamp(Mathf.RoundToInt(CurrentKeyBindTab), 0, 4);
        // Stored as the enum name, which LoadBindings parses back.
        PlayerPrefs.SetString(BindingKeys[targetIndex], NewKey.ToString());
        PlayerPrefs.Save();
        // A full reload updates the labels and all consumer scripts, not just one field.
        LoadBindings();
        SetBackButtons(true);
        if(PressEnterText != null) { PressEnterText.SetActive(false); }
    }

    public void BackOrNextTab(int i)
    {
        // i == 0 steps back and any other value steps forward, wrapping 4 to 0 and 0 to 4.
        CurrentKeyBindTab += (i == 0) ? -1 : 1;
        if(CurrentKeyBindTab > 4) { CurrentKeyBindTab = 0; }
        else if(CurrentKeyBindTab < 0) { CurrentKeyBindTab = 4; }
    }

    /// <summary>
    /// A new array each call, in binding order.
    /// </summary>
    private TMP_Text[] Labels()
    {
        return new TMP_Text[] { PrimaryText, SecondaryText, DropText, CrouchText, ShootText };
    }

    private void SetBackButtons(bool interactable)
    {
        if(BackButton != null) { foreach(Button b in BackButton) { if(b != null) { b.interactable = interactable; } } }
    }
}
