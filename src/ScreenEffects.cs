/*
 * Drives the player's screen feedback: blood, frost and blindness overlays plus chromatic
 * aberration, vignette, grain and depth of field. The public flags Hurt, Frozen, Blinded and
 * NormalSee are the inputs, and Update moves each effect value a little toward its target every
 * frame, so effects fade instead of switching. FrozePlayer, BlindedAction and FanHurt set those
 * flags, and the freeze and hurt paths start coroutines that clear them after a fixed delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
public class ScreenEffects : MonoBehaviour
{
    [Header("Sprites1")]
    public Image BloodScreen1;
    public Image BloodBitenScreen;
    public Image BloodScreenHit;
    public Image BloodScreenGameover;
    public Image BloodScreenDay4;
    public Image FrostScreen;
    public bool Hurt;
    public bool Frozen;
    public AudioClip Unfrozen;
    public float Blood;
    public float FreezeVolume;
    public float SpeedFadeUp = 1.5f;
    public float SpeedFadeDown = 0.5f;

    [Header("AberrationStuf")]
    public PostProcessProfile Profile;
    public ChromaticAberration CA;
    public Vignette V;
    public DepthOfField DOF;
    public Grain G;

    [Header("Uff")]
    public bool Blinded;
    public float SpeedBlindnessTransition = 0.05f;
    public Image BlindScreen;
    public float BlindnessValue;
    public Vector2[] VignetteBlindnessPresets;
    public float TimerBlindness;
    public float TimerMaxBlindnessRecover;

    [Header("ffffffff")]
    public bool NormalSee;
    public float SpeedGo = 0.1f;
    public float SpeedAppear = 1.5f;
    public float Scare1;
    public float Scare2;
    public float Max1 = 0.8f; public float Max2 = 0.4f;
    public Animation Camera;
    public GameObject Player;


    void Start()
    {
        // Update dereferences these four settings every frame, so Profile must contain all four
        // effects.
        Profile.TryGetSettings(out CA);
        Profile.TryGetSettings(out V);
        Profile.TryGetSettings(out DOF);
        Profile.TryGetSettings(out G);
        V.intensity.value = 0;
        G.intensity.value = 0;
        DOF.focalLength.value = 1;



        // Sets how many seconds blindness lasts from the stored difficulty; for example,
        // difficulty 2 gives 55 seconds. Values outside 0 to 5 keep the inspector value.
        switch (PlayerPrefs.GetInt("Diff"))
        {
            case 0:
                TimerMaxBlindnessRecover = 15;
                break;
            case 1:
                TimerMaxBlindnessRecover = 35;
                break;
            case 2:
                TimerMaxBlindnessRecover = 55;
                break;
            case 3:
                TimerMaxBlindnessRecover = 70;
                break;
            case 4:
                TimerMaxBlindnessRecover = 95;
                break;
            case 5:
                TimerMaxBlindnessRecover = 110;
                break;
        }
    }

    void Update()
    {
        //Aberration
        CA.intensity.value = Scare1;

        // The aberration is written from Scare1 before Scare1 changes, so it lags by one frame.
        // Scare1 rises at SpeedAppear per second while NormalSee holds and decays at SpeedGo
        // otherwise, and it can pass Max1 or zero by one frame's step.
        if (!NormalSee)
        {
            if (Scare1 >= 0)
            {
                Scare1 -= Time.deltaTime * SpeedGo;
            }
        }

        else
        {
            if (Scare1 <= Max1)
            {
                Scare1 += Time.deltaTime * SpeedAppear;
            }
        }


        //Blindeness
        var focalLength = DOF.focalLength;
        // While blinded, focal length, overlay alpha, vignette and grain ramp up toward their
        // caps, and otherwise they ramp back down. With SpeedBlindnessTransition at 0.05, the
        // overlay alpha takes 6 seconds to reach 0.3.
        if (!Blinded)
        {
            if (focalLength.value >= 1)
            {
                focalLength.value -= Time.deltaTime * 1.4f;
            }
            if (BlindnessValue > 0)
            {
                BlindnessValue -= Time.deltaTime * SpeedBlindnessTransition;
            }
            if (V.intensity.value > 0)
            {

                V.intensity.value -= Time.deltaTime * 0.35f;
            }
            if (G.intensity.value > 0)
            {

                G.intensity.value -= Time.deltaTime * 0.35f;
            }
            if (TimerBlindness != 0) TimerBlindness = 0;
        }
        else
        {
            if (focalLength.value <= 4f)
            {
                focalLength.value += Time.deltaTime * 1.2f;
            }
            if (BlindnessValue < 0.3f)
            {
                BlindnessValue += Time.deltaTime * SpeedBlindnessTransition;
            }
            if (V.intensity.value <= 0.7f)
            {

                V.intensity.value += Time.deltaTime * 0.3f;
            }
            if (G.intensity.value <= 1.1f)
            {

                G.intensity.value += Time.deltaTime * 0.2f;
            }
            // Blindness ends by itself once the accumulated time reaches the limit set in Start.
            // The non-blind branch then zeroes the timer for the next episode.
            TimerBlindness += Time.deltaTime;
            if (TimerMaxBlindnessRecover <= TimerBlindness)
            {
                Blinded = false;
            }
        }




        BloodScreen1.color = new Color(1, 0, 1, Blood);
        FrostScreen.color = new Color(1, 1, 1, FreezeVolume);
        // Only the alpha of the blind overlay is driven, and its own colour is kept.
        BlindScreen.color = new Color(BlindScreen.color.r, BlindScreen.color.g, BlindScreen.color.b, BlindnessValue);








        // Frost and blood fade in at SpeedFadeUp and out at SpeedFadeDown. With the defaults,
        // blood reaches full alpha in about 0.67 seconds and takes 2 seconds to clear.
        if (!Frozen)
        {
            if (FreezeVolume > 0)
            {
                FreezeVolume -= Time.deltaTime * SpeedFadeDown;
            }
        }
        else
        {
            if (FreezeVolume < 1)
            {
                FreezeVolume += Time.deltaTime * SpeedFadeUp;
            }
        }

        if (!Hurt)
        {
            if (Blood > 0)
            {
                Blood -= Time.deltaTime * SpeedFadeDown;
            }
        }
        else
        {
            if (Blood < 1f)
            {
                Blood += Time.deltaTime * SpeedFadeUp;
            }
        }
    }
    /// <summary>
    /// Blocks movement through MobileFPS and starts a 7-second timer that thaws the player and
    /// plays the Unfrozen clip.
    /// </summary>
    public void FrozePlayer()
    {
        Frozen = true;
        var fpsCh = Player.GetComponent<MobileFPS>();
        if (!fpsCh) return;
        fpsCh.AbleToMove = false;

        StartCoroutine(TimerUnfroze());
    }
    IEnumerator TimerUnfroze()
    {
        yield return new WaitForSeconds(7);
        Frozen = false;
        if (!Camera) yield break;
        AudioSource.PlayClipAtPoint(Unfrozen, Camera.gameObject.transform.position);
        MobileFPS fpsCh = Player ? Player.GetComponent<MobileFPS>() : null;
        if (fpsCh) fpsCh.AbleToMove = true;
    }

    public void BlindedAction()
    {

        // Calls made while already blind are ignored, so the chosen vignette centre stays fixed
        // until the blindness ends.
        if (Blinded) { return; }
        Blinded = true;
        // Random.Range with integer arguments excludes the upper bound, so the index always falls
        // inside the presets array.
        V.center.value = VignetteBlindnessPresets[Random.Range(0, VignetteBlindnessPresets.Length)];

    }

    /// <summary>
    /// Each call starts its own 4.5-second timer, so the earliest timer clears Hurt even while a
    /// later call's timer is still pending.
    /// </summary>
    public void FanHurt()
    {
        StartCoroutine(FanFinger());
        Hurt = true;
        Camera.Play("playerHurt");
    }
    IEnumerator FanFinger()
    {
        yield return new WaitForSeconds(4.5f);
        Hurt = false;
    }
}
