/*
 * Handles a frozen Grandpa body. At start it schedules the destruction of the parts after
 * TimerGone seconds and shows the props chosen by the holiday and Grandpa preferences. The first
 * touch by a ground-tagged collider plays a breaking sound and replaces the whole body with loose
 * parts.
 */
using System.Collections;
using UnityEngine;

public class Freeze_Grandpa : MonoBehaviour
{
    public GameObject[] Parts;
    public GameObject BodyOriginal;
    public GameObject ParentOfIt;
    public AudioClip FrostBreak;
    public bool Broke;
    public float TimerGone;

    public GameObject EC;
    public GameObject Cane, Shotgun, ImpactB, Hat, Head, armItem;
    public GameObject Bone1, Bone2;
    public MeshRenderer CaneM;
    public GameObject Wings, Staff;

    void Start()
    {
        // The timer starts whether or not the body ever breaks.
        StartCoroutine(KillAll());
        EC = GameObject.Find("EnemyController");
        int hd = PlayerPrefs.GetInt("Holiday");
        // Holidays 2 and 1 hide the cane mesh and show alternate props; any other value keeps the
        // cane.
        if (hd == 2) { CaneM.enabled = false; Wings.SetActive(true); Staff.SetActive(true); }
        else if (hd == 1) { CaneM.enabled = false; Bone1.SetActive(true); Bone2.SetActive(true); }
        int grandpaMode = PlayerPrefs.GetInt("Grandpa");
        // Mode 2 shows the shotgun only while the EnemyController's ShotgunGrandpa object is
        // active.
        if (grandpaMode == 1) Cane.SetActive(true);
        else if (grandpaMode == 2 && EC.GetComponent<EnemyController>().ShotgunGrandpa.activeSelf) Shotgun.SetActive(true);
    }

    void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.tag;
        // Only these four tags break the body, and Broke makes sure it happens once.
        if (tag != "golv" && tag != "Noice" && tag != "grus" && tag != "water") return;
        if (Broke) return;
        Broke = true;
        AudioSource audio = GetComponent<AudioSource>();
        // With no AudioSource, Broke is already set, so the parts are never released.
        if (!audio) return;
        audio.PlayOneShot(FrostBreak);
        // Each part is unparented and moved to the Item layer. The reparenting of the props and
        // the ImpactB activation repeat for every part with the same result. With an empty Parts
        // array, the intact body stays visible.
        foreach (var part in Parts)
        {
            BodyOriginal.SetActive(false);
            part.SetActive(true);
            part.transform.parent = null;
            part.layer = LayerMask.NameToLayer("Item");
            if (Shotgun != null) Shotgun.transform.parent = armItem.transform;
            Cane.transform.parent = armItem.transform;
            Hat.transform.parent = Head.transform;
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
