using UnityEngine;

/// <summary>
/// One of the robot's recharging bulbs ("RechargingBulb"). PickRay spends the baton charge, counts
/// the bulb in HandlePuzzles.RechargedSites and renames it; this only shows the zap.
/// </summary>
public class ChargeBulb : MonoBehaviour
{
    public ParticleSystem ElectricEffect;
    /// <summary>
    /// Shown once the bulb is charged.
    /// </summary>
    public GameObject LitBulb;
    public AudioSource Audio;

    public void ZapIT()
    {
        ElectricEffect.Play();
        LitBulb.SetActive(true);
        Audio.Play();
    }
}
