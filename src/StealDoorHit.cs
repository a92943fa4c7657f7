/*
 * Opens a sliding plate once, either when an arrow-tagged collider enters or through a direct call
 * to OpenIt.
 */
using UnityEngine;
public class StealDoorHit : MonoBehaviour
{
    public AudioClip Unlocked;
    public GameObject Target;
    public GameObject Handle;
    public bool Hit;
    public GameObject StealDoor;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "arrow")
        {
            OpenIt();
        }
    }
    public void OpenIt()
    {
            // Hit makes OpenIt run only once, whether an arrow or another caller gets there first.
            if (Hit) return;
            Hit = true;
            GetComponent<AudioSource>().PlayOneShot(Unlocked);
            Target.GetComponent<Animation>().Play("skjutPlatta");
            Handle.GetComponent<Animation>().Play("skjutPlattaDel1");
            // Renames the StealDoor object to "StealDoor" at the moment it opens.
            StealDoor.name = "StealDoor";
            // The SlidePlateFog lookup searches this object and its parents; if none is found,
            // only the sound and animations play.
            SlidePlateFog Slide = GetComponentInParent<SlidePlateFog>();
            if (Slide != null)
                Slide.SwitchBack();
    }
}
