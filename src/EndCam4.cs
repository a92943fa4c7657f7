/*
 * Handlers for the bear-trap game-over. Start shows BearTrapNM when the "Textures" preference is
 * 1, and BearTrap otherwise. BearTrapTrigger plays the snap animation and a clip on BearTrap, then
 * on BearTrapNM, stopping at the first missing Animation or AudioSource. The other methods play
 * sounds, hide the attic noise, forward to Gameovers, and crossfade Grandpa to shooting when the
 * "Grandpa" preference is 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndCam4 : MonoBehaviour
{
    public Image Black;
    public Gameovers GO;
    public AudioSource Slap;
    public GameObject BearTrap, BearTrapNM;
    public AudioClip C1, C2, Laugh;
    public Animation GrandpaAnim;
    public GameObject AtticNoise;
    void Start() => (PlayerPrefs.GetInt("Textures") == 1 ? BearTrapNM : BearTrap).SetActive(true);
    public void BearTrapTrigger()
    {
        Animation a = BearTrap.GetComponent<Animation>();
        if (!a) return;
        a.Play("Beartrap");
        AudioSource au = BearTrap.GetComponent<AudioSource>();
        if (!au) return;
        au.PlayOneShot(C1);
        a = BearTrapNM.GetComponent<Animation>();
        if (!a) return;
        a.Play("Beartrap");
        au = BearTrapNM.GetComponent<AudioSource>();
        if (!au) return;
        au.PlayOneShot(C2);
    }
    public void SoundPlay() => Slap.Play();
    public void GrannyLaugh() => AudioSource.PlayClipAtPoint(Laugh, transform.position);
    public void Send() => GO.EndProcess();
    public void Fade() => GO.Fadin = true;
    public void FadeOut() => GO.Fadin = false;
    public void AtticFanNoiseBegone() => AtticNoise.SetActive(false);
    public void GrandpaShootEnd() { if (PlayerPrefs.GetInt("Grandpa") == 2) GrandpaAnim.CrossFade("shootGun"); }
}
