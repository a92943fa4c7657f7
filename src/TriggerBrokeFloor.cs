/*
 * Drops a set of four floor planks once the player, an item or a dart enters. It turns off the
 * trigger collider, plays a sound and lets the planks fall. Seven seconds later it destroys the
 * planks and itself.
 */
using System.Collections;
using UnityEngine;

public class TriggerBrokeFloor : MonoBehaviour
{
    public GameObject Fl1;
    public GameObject Fl2;
    public GameObject Fl3;
    public GameObject Fl4;

    public AudioClip Broke;

    public bool Broken;

    public GameObject CollD;

    public void BreakPlanks()
    {
        // The Broken flag makes the whole sequence one-shot, even though both trigger paths can
        // call it in the same callback.
        if (Broken)
        {
            return;
        }
        Broken = true;
        CollD.SetActive(false);
        AudioSource.PlayClipAtPoint(Broke, transform.position);
        GameObject[] planks = new GameObject[] { Fl1, Fl2, Fl3, Fl4 };
        foreach (GameObject plank in planks)
        {
            // A missing plank or Rigidbody ends the method here, so the layer change and the timed
            // cleanup are skipped for all planks.
            var rb = plank ? plank.GetComponent<Rigidbody>() : null;
            if (!rb)
            {
                return;
            }
            rb.isKinematic = false;
        }
        foreach (GameObject plank in planks)
        {
            plank.layer = LayerMask.NameToLayer("Item");
        }
        StartCoroutine(NatureResponds());
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            BreakPlanks();
        }
        // Only objects on the Item layer or tagged "arrow" continue past this point; the player
        // has already been handled above.
        if (other.gameObject.layer != LayerMask.NameToLayer("Item") && !other.gameObject.CompareTag("arrow")) return;
        BreakPlanks();
    }

    IEnumerator NatureResponds()
    {
        yield return new WaitForSeconds(7f);
        Destroy(Fl1);
        Destroy(Fl2);
        Destroy(Fl3);
        Destroy(Fl4);
        Destroy(gameObject);
    }
}
