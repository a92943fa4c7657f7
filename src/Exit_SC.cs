/*
 * Runs when the player walks out through this exit trigger. It ends any chase by AI_MomSpider,
 * hides and mutes the mom, switches BGManager to the in-house state, stops water splashes and
 * turns off every cosmetic renderer. It also marks the paired exit as exited and the entry as not
 * entered, so the two exits and Enter_SC stay in agreement.
 */
using UnityEngine;

public class Exit_SC : MonoBehaviour
{
    public BGManager BG;
    public bool Exited_SC;
    public Enter_SC EnterSC;
    public Exit_SC Other_ExitSC;

    public AudioSource Mom1;
    public AudioSource Mom2;
    public AudioSource Mom3;
    public GameObject MomMesh;
    public AI_MomSpider AI;
    public WaterSplash WSplash;
    
    public Renderer HatChristmas;
    public Renderer HalloweenHat;
    public Renderer Glasses;
    public Renderer Lepra;
    public Renderer Valentines;
    public Renderer Bunny;

    /// <summary>
    /// Sets the same exit, entry, splash and mom flags without a trigger. It leaves BGManager
    /// location flags, cosmetics and any running chase untouched.
    /// </summary>
    public void StopNewDay()
    {
        Exited_SC = true;
        Other_ExitSC.Exited_SC = true;
        EnterSC.Entered_SC = false;
        WSplash.CanSplash = false;
        MomMesh.SetActive(false);
        Mom1.mute = true;
        Mom2.mute = true;
        Mom3.mute = true;
    }

    void OnTriggerEnter (Collider other)
    {
        if (other.gameObject.tag != "Player")
        { return; }
        // Repeat entries are ignored while exited. The flag is set here and on the paired exit, so
        // leaving by either exit blocks both.
        if (Exited_SC)
        { return; }

        if (AI.IsChasing)
            AI.StopChase();
        Exited_SC = true;
        MomMesh.SetActive(false);
        Mom1.mute = true;
        Mom2.mute = true;
        Mom3.mute = true;
        BG.InCellar = false;
        BG.InAttic = false;
        BG.InOutside = false;
        BG.InHouse = true;
        WSplash.CanSplash = false;
        EnterSC.Entered_SC = false;
        Other_ExitSC.Exited_SC = true;
        HatChristmas.enabled = false;
        HalloweenHat.enabled = false;
        Glasses.enabled = false;
        Lepra.enabled = false;
        Valentines.enabled = false;
        Bunny.enabled = false;
    }
}
