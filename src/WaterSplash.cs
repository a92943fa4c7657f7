using UnityEngine;

/// <summary>
/// Splashes under the player while CanSplash is set: Enter_SC and Activate_Splash set it as the
/// player reaches the cellar water and Exit_SC clears it. Each time the player is SplashDistance
/// from the last splash, Splash moves to the player's spot at this object's height (the water
/// surface) and plays. The first frame with CanSplash set splashes unless the player is that close
/// to the last splash.
/// </summary>
public class WaterSplash : MonoBehaviour
{
    public bool CanSplash;
    public Transform Player;
    public ParticleSystem Splash;
    public float SplashDistance = 1f;
    public Vector3 LastSplashPos;

    void Update()
    {
        if (!CanSplash) return;
        Vector3 feet = new Vector3(Player.position.x, transform.position.y, Player.position.z);
        if (Vector3.Distance(feet, LastSplashPos) < SplashDistance) return;
        LastSplashPos = feet;
        Splash.transform.position = feet;
        Splash.Play();
    }
}
