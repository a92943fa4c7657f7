/*
 * Handles a frozen Granny body. At start it schedules the destruction of the parts after TimerGone
 * seconds and picks props from the weapon and holiday preferences, matching the live Granny's
 * crossbow or spray when one of those weapons is chosen. The first touch by a ground-tagged
 * collider plays a breaking sound and turns the parts into free physics bodies.
 */
using System.Collections;
using UnityEngine;

public class Freeze_Granny : MonoBehaviour
{
    public GameObject[] Parts;
    public GameObject ParentOfIt;
    public AudioClip FrostBreak;
    public bool Broke;
    public float TimerGone;
    public GameObject ImpactB;
    public MeshCollider CollTop;
    public GameObject Bat, Candy, Broom, Arrow, Spray, Crossbow;
    public GameObject EC;
    public Renderer[] BatsOff;

    void Start()
    {
        EC = GameObject.Find("EnemyController");
        StartCoroutine(KillAll());
        int wp = PlayerPrefs.GetInt("GrannyWP");
        // With weapon 0, holidays 3, 2 and 1 show only the Arrow, the Candy or the Broom
        // respectively, and hide the Bat; other holiday values leave the props as they are.
        if (wp == 0)
        {
            int hd = PlayerPrefs.GetInt("Holiday");
            if (hd == 3)
            {
                Bat.SetActive(false); Broom.SetActive(false); Candy.SetActive(false); Arrow.SetActive(true);
            }
            else if (hd == 2)
            {
                Bat.SetActive(false); Broom.SetActive(false); Candy.SetActive(true); Arrow.SetActive(false);
            }
            else if (hd == 1)
            {
                Broom.SetActive(true); Candy.SetActive(false); Bat.SetActive(false); Arrow.SetActive(false);
            }
        }
        // The crossbow or spray appears only if the matching object on AI_Granny is active, and
        // the BatsOff renderers are hidden.
        if (wp == 1 || wp == 2)
        {
            EnemyController ec = EC ? EC.GetComponent<EnemyController>() : null;
            AI_Granny granny = ec ? ec.Granny.GetComponent<AI_Granny>() : null;
            // KillAll has already started, so this early return does not cancel the timed
            // destruction.
            if (!granny) return;
            if (wp == 1 && granny.Crossbow.activeSelf) Crossbow.SetActive(true);
            if (wp == 2 && granny.Spray.activeSelf) Spray.SetActive(true);
            foreach (var r in BatsOff) r.enabled = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.tag;
        if (tag != "golv" && tag != "Noice" && tag != "grus" && tag != "water") return;
        if (Broke) return;
        Broke = true;
        AudioSource audio = GetComponent<AudioSource>();
        if (!audio) return;
        audio.PlayOneShot(FrostBreak);
        // The loop stops at an unset CollTop or at the first part without a Rigidbody, leaving the
        // remaining parts attached.
        foreach (var part in Parts)
        {
            if (CollTop == null) break;
            CollTop.enabled = true;
            Rigidbody rb = part ? part.GetComponent<Rigidbody>() : null;
            if (!rb) break;
            // Turning off isKinematic hands the part over to physics before it is unparented.
            rb.isKinematic = false;
            part.transform.parent = null;
            part.layer = LayerMask.NameToLayer("Item");
            ImpactB.SetActive(true);
        }
    }

    IEnumerator KillAll()
    {
        yield return new WaitForSeconds(TimerGone);
        DestructionRagdolls();
    }

    public void DestructionRagdolls()
    {
        // Unparented parts no longer belong to ParentOfIt, so they are destroyed one by one.
        foreach (var part in Parts) Destroy(part);
        Destroy(ParentOfIt);
    }
}
