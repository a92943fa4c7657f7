/*
 * Sound and shell hooks for the shotgun hand. Reload and load play through this object's
 * AudioSource, while the shot plays at this position through a temporary source and also ejects a
 * spent casing.
 */
using UnityEngine;

public class ShotgunHandSounds : MonoBehaviour
{
    public AudioClip Reload;
    public AudioClip Load;
    public AudioClip Shoot;
    public GameObject Casing;
    public Transform CasingShot;
    public float ForceShoot = 20f;

    public void ReloadSound()
    {
        var Aud = GetComponent<AudioSource>();
        if(Aud) Aud.PlayOneShot(Reload);
    }

    public void LoadSound()
    {
        var Aud = GetComponent<AudioSource>();
        if(Aud) Aud.PlayOneShot(Load);
    }

    public void ShootSound()
    {
        AudioSource.PlayClipAtPoint(Shoot, transform.position);
        CasingShell();
    }

    public void CasingShell()
    {
        // The casing is pushed along its spawn point's forward axis with an impulse of ForceShoot,
        // 20 by default.
        var SpawnedShell = Instantiate(Casing, CasingShot.transform.position, CasingShot.transform.rotation);
        var Rb = SpawnedShell.GetComponent<Rigidbody>();
        if(Rb) Rb.AddForce(SpawnedShell.transform.forward * ForceShoot, ForceMode.Impulse);
    }
}
