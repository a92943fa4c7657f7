/*
 * Plays a random footstep clip picked by the House, Outside or Water flag. On difficulty 5 it also
 * runs a repeating fog-color cycle that starts each hollow phase with a wind sound. At start, the
 * holiday preference can replace the outdoor clips with grass or snow clips.
 */
using UnityEngine;

public class FootStep : MonoBehaviour
{
    public AudioClip W1, W2, W3, W4, W5;
    public AudioClip W1M, W2M, W3M, W4M, W5M;
    public AudioClip O1, O2, O3, O4, O5;
    public AudioClip S1, S2, S3, S4;
    public AudioSource FeetManager;
    public bool Water, Outside, House;
    public AudioClip Snow1, Snow2, Snow3, Snow4;
    public AudioClip HGrass1, HGrass2, HGrass3, HGrass4;

    public Color FogColoring;
    public Color FogHollowed;
    public bool IsHollowed;
    public float HollowTimer;
    public float HollowFinalTimer = 35f;
    public float FadeSwitchHollow = 1.5f;
    public AudioClip WindBlow;

    void Start()
    {
        int holiday = PlayerPrefs.GetInt("Holiday", 0);
        // Holiday 1 uses the HGrass clips and holiday 2 the Snow clips; each set has four clips,
        // so the fifth slot repeats the first.
        if (holiday == 1) { O1 = HGrass1; O2 = HGrass2; O3 = HGrass3; O4 = HGrass4; O5 = HGrass1; }
        else if (holiday == 2) { O1 = Snow1; O2 = Snow2; O3 = Snow3; O4 = Snow4; O5 = Snow1; }
    }

    void Update()
    {
        // The fog cycle runs only on difficulty 5 (Hollow).
        if (PlayerPrefs.GetInt("Diff", 0) != 5) return;

        HollowTimer += Time.deltaTime;
        // The timer counts 35 seconds (HollowFinalTimer) in the clear state and 7 seconds in the
        // hollow state, then resets and flips the state; the wind plays only when the hollow state
        // begins.
        if (HollowTimer >= (IsHollowed ? 7f : HollowFinalTimer))
        {
            HollowTimer = 0f;
            if (!IsHollowed && FeetManager != null && WindBlow != null)
                FeetManager.PlayOneShot(WindBlow);
            IsHollowed = !IsHollowed;
        }

        Color target = IsHollowed ? FogHollowed : Color.black;
        // Eases the fog toward the target color and snaps to it once it is within 0.001, so the
        // target is reached exactly.
        FogColoring = Color.Lerp(FogColoring, target, Time.deltaTime * FadeSwitchHollow);
        if (Vector4.Distance(FogColoring, target) < 0.001f) FogColoring = target;
        RenderSettings.fogColor = FogColoring;
    }

    public void PlaySound()
    {
        AudioClip[] clips;
        // House takes priority over Outside, and Outside over Water; a "Textures" value of 1 picks
        // the M clips. With no flag set, nothing plays.
        if (House)
            clips = PlayerPrefs.GetInt("Textures", 0) == 1
                ? new[] { W1M, W2M, W3M, W4M, W5M }
                : new[] { W1, W2, W3, W4, W5 };
        else if (Outside)
            clips = new[] { O1, O2, O3, O4, O5 };
        else if (Water)
            clips = new[] { S1, S2, S3, S4 };
        else return;

        // The integer Random.Range excludes its upper bound, so every index in the array can be
        // picked.
        AudioClip chosen = clips[Random.Range(0, clips.Length)];
        if (FeetManager != null && chosen != null)
            FeetManager.PlayOneShot(chosen);
    }
}
