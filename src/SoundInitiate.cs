/*
 * Animation-event sound hooks. The first two play their clips at normal pitch. The third plays at
 * pitch 1.4 and also spins the item, plays the particles and shows the item text. Each call sets
 * the pitch first, because it stays on the shared source.
 */
using UnityEngine;

public class SoundInitiate : MonoBehaviour
{
    public AudioSource Audio;
    public AudioClip Clip1;
    public AudioClip Clip2;
    public AudioClip Clip3;
    public Animation ItemSpin;
    public ParticleSystem P;
    public GameObject ItemText;

    public void SoundPlay1()
    {
        Audio.pitch = 1f;
        Audio.PlayOneShot(Clip1);
    }

    public void SoundPlay2()
    {
        Audio.pitch = 1f;
        Audio.PlayOneShot(Clip2);
    }

    public void SoundPlay3()
    {
        Audio.pitch = 1.4f;
        Audio.PlayOneShot(Clip3);
        ItemSpin.Play("SpinItem");
        P.Play();
        ItemText.SetActive(true);
    }
}
