/*
 * On entering a trigger tagged "golv" or "Noice", plays the Scream clip where the rat is and
 * starts the RatDropped animation.
 */
using UnityEngine;

public class RatFloorReact : MonoBehaviour
{

    public AudioClip Scream;
    public Animator Anim;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "golv" || other.gameObject.tag == "Noice") 
        {
            AudioSource.PlayClipAtPoint(Scream, transform.position);
            Anim.Play("RatDropped");
        }
    }
}
