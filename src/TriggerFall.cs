/*
 * Releases a kinematic rigidbody the first time the player, an item or a dart touches it. A bumper
 * can also be released by touching the floor. The clip is optional.
 */
using UnityEngine;

public class TriggerFall : MonoBehaviour
{
    public bool Fell;
    public bool TriggerSound;
    public AudioClip Falls;
    public Rigidbody Rigidbody;
    public bool IsBumper;

    void Start()
    {
        // Start overwrites any Rigidbody assigned in the inspector with the one on this object.
        Rigidbody = GetComponent<Rigidbody>();
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.layer == LayerMask.NameToLayer("Item") || other.gameObject.tag == "arrow")
        {
            Fall();
        }
        // Only objects marked as bumpers react to touching the floor.
        if (other.gameObject.tag == "golv" && IsBumper)
        {
            if (!Fell)
            {
                Fall();
            }
        }
    }
    void Fall()
    {
        // Fell makes the fall one-shot, so the sound and the release happen only once however long
        // contact lasts.
        if (Fell)
        {
            return;
        }
        {
            if (TriggerSound)
            {
                GetComponent<AudioSource>().PlayOneShot(Falls);
            }
            Fell = true;
            Rigidbody.isKinematic = false;
            Debug.Log("Falling");
        }
    }
}
