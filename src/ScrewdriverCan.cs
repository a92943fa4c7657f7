/*
 * On the first collision with an arrow-tagged object, plays Sound, moves Screw to the Item layer
 * and moves this object to Default; Hit prevents repeats.
 */
using UnityEngine;

public class ScrewdriverCan : MonoBehaviour
{
    public AudioSource Audio;
    public AudioClip Sound;
    public GameObject Screw;
    public bool Hit;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag != "arrow") return;
        if (Hit) return;
        Audio.PlayOneShot(Sound);
        Screw.layer = LayerMask.NameToLayer("Item");
        this.gameObject.layer = LayerMask.NameToLayer("Default");
        this.Hit = true;
    }
}
