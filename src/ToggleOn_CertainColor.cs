/*
 * Ties a UI toggle to one color choice stored in the player preferences. At start it turns the
 * toggle on when the saved value matches this option. While the toggle is on, it writes the value
 * every frame and tints the preview image. A rainbow option steps the color through a fixed cycle
 * every 0.3 s. A separate unlock preference makes the toggle interactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleOn_CertainColor : MonoBehaviour
{
    public Image ItemImage;
    public string ItemColoredPref;
    public int PrefIntSpecific;
    public Color SpecificColorChoosen;
    public string SpecificNameForColorPref;

    public bool IsRainbow;
    public float TimerRainbow;
    /// <summary>
    /// Each From entry maps to the To entry at the same index, which gives the cycle cyan, red,
    /// yellow, magenta, white, blue, green and back to cyan. Unity compares colors approximately,
    /// so the yellow values with slightly different literals still match.
    /// </summary>
    static readonly Color[] RainbowFrom = { new Color(0f, 1f, 1f, 1f), new Color(1f, 0f, 0f, 1f), new Color(1f, 0f, 1f, 1f), new Color(1f, 0.921569f, 0.0156863f, 1f), Color.white, new Color(0f, 0f, 1f, 1f), new Color(0f, 1f, 0f, 1f) };
    static readonly Color[] RainbowTo = { new Color(1f, 0f, 0f, 1f), new Color(1f, 0.9215686f, 0.01568628f, 1f), Color.white, new Color(1f, 0f, 1f, 1f), new Color(0f, 0f, 1f, 1f), new Color(0f, 1f, 0f, 1f), new Color(0f, 1f, 1f, 1f) };

    void Start()
    {
        if (PlayerPrefs.GetInt(ItemColoredPref) == PrefIntSpecific)
        {
            ItemImage.color = SpecificColorChoosen;
            var toggle = GetComponent<Toggle>();
            if (toggle)
            {
                toggle.isOn = true;
            }
        }
    }

    void Update()
    {
        var toggle = GetComponent<Toggle>();
        if (!toggle) return;
        if (toggle.isOn)
        {
            ItemImage.color = SpecificColorChoosen;
            // Re-saving every frame while the toggle is on means the last toggle that is switched
            // on sets the preference.
            PlayerPrefs.SetInt(ItemColoredPref, PrefIntSpecific);

            if (IsRainbow)
            {
                TimerRainbow += Time.deltaTime;
                if (TimerRainbow > 0.3f)
                {
                    TimerRainbow = 0f;
                    // A color that is not in the table is never changed, so the rainbow only
                    // cycles if it starts on one of these seven colors.
                    for (int i = 0; i < RainbowFrom.Length; i++)
                    {
                        if (SpecificColorChoosen == RainbowFrom[i])
                        {
                            SpecificColorChoosen = RainbowTo[i];
                            break;
                        }
                    }
                }
            }
        }
        // The toggle is only ever made interactive here, never locked again.
        if (PlayerPrefs.GetInt(SpecificNameForColorPref) == 1)
        {
            toggle.interactable = true;
        }
    }
}
