/*
 * When an object tagged "Player" enters this trigger, marks the cellar as the only active location
 * in BG, clears both exits' flags, shows and unmutes Mom, enables both splash components, sets a
 * vision timer on any chasing enemy, and enables one accessory chosen by the saved "Holiday"
 * preference. Entered_SC makes this run once until it is cleared elsewhere.
 */
using UnityEngine;

public class Enter_SC : MonoBehaviour
{
    public BGManager BG;
    /// <summary>
    /// Set on entry and never cleared in this class, so repeated overlaps do nothing.
    /// </summary>
    public bool Entered_SC;

    public Exit_SC ExitSC1;
    public Exit_SC ExitSC2;

    public WaterSplash WaterSplash;

    public AudioSource Mom1;
    public AudioSource Mom2;
    public AudioSource Mom3;

    public GameObject MomMesh;

    public Eyes_Granny EnemyEyes1;
    public Eyes_Grandpa EnemyEyes2;

    public FallingHolder FH;

    public WaterSplash WS;

    public Renderer HatChristmas;
    public Renderer HalloweenHat;
    public Renderer Glasses;
    public Renderer Lepra;

    public Renderer Valentines;

    public Renderer Bunny;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !Entered_SC)
        {
            Entered_SC = true;
            BG.InCellar = true;
            BG.InAttic = false;
            BG.InOutside = false;
            BG.InHouse = false;

            ExitSC1.Exited_SC = false;
            ExitSC2.Exited_SC = false;

            MomMesh.SetActive(true);

            Mom1.mute = false;
            Mom2.mute = false;
            Mom3.mute = false;

            WaterSplash.CanSplash = true;
            WS.CanSplash = true;

            if (EnemyEyes1.IsChasing)
            {
                // Only a currently chasing enemy gets its timer set; the others are left
                // unchanged.
                EnemyEyes1.TimerStopVision = 100;
            }
            if (EnemyEyes2.IsChasing)
            {
                EnemyEyes2.TimerStopVision = 100;
            }

            Renderer holidayRenderer = null;

            // A missing key reads as 0, which matches no case and changes no accessory. Case 1
            // sets the hats directly, so holidayRenderer stays null.
            switch (PlayerPrefs.GetInt("Holiday"))
            {
                case 1:
                    HatChristmas.enabled = false;
                    HalloweenHat.enabled = true;
                    break;

                case 2:
                    holidayRenderer = HatChristmas;
                    break;

                case 3:
                    holidayRenderer = Valentines;
                    break;

                case 4:
                    holidayRenderer = Lepra;
                    break;

                case 5:
                    holidayRenderer = Bunny;
                    break;

                case 6: case 7:
                    holidayRenderer = Glasses;
                    break;
            }

            // For cases 2 to 7, enables the chosen accessory and hides the Halloween hat, but does
            // not disable the other accessories.
            if (holidayRenderer != null)
            {
                holidayRenderer.enabled = true;
                HalloweenHat.enabled = false;
            }
        }
    }
}
