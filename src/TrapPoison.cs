/*
 * Makes a poison trap that has two stages. First it has to land on a floor-type surface, which
 * arms it and moves it to the Default layer. After that, the first player or enemy to touch it
 * plays its sound and particles. It then switches to the EnemyPass layer and briefly turns on a
 * separate trigger object.
 */
using System.Collections;
using UnityEngine;

public class TrapPoison : MonoBehaviour
{
    public bool Poisoning;
    public bool Used;
    public ParticleSystem Sys;
    public AudioSource Sus;
    public GameObject Trigger;

    /// <summary>
    /// The extra trigger turns on 0.3 s after the hit and turns off again 14 s later, about 14.3 s
    /// in total.
    /// </summary>
    IEnumerator Waiter()
    {
        yield return new WaitForSeconds(0.3f);
        Trigger.SetActive(true);
        yield return new WaitForSeconds(14);
        Trigger.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (Used)
        {
            return;
        }
        string Tag;
        Tag = other.gameObject.tag;
        // Touching a character before the trap has landed does nothing, and touching a floor after
        // it is armed is ignored too.
        if (!Poisoning)
        {
            if (Tag == "golv" || Tag == "Noice" || Tag == "water" || Tag == "grus")
            {
                Poisoning = true;
                gameObject.layer = LayerMask.NameToLayer("Default");
            }
        }
        else if (Tag == "Player" || Tag == "granny" || Tag == "spiderMom" || Tag == "granpa")
        {
            Sus.Play();
            Sys.Play();
            // Used locks the trap after one hit, so later contacts return straight away.
            Used = true;
            gameObject.layer = LayerMask.NameToLayer("EnemyPass");
            StartCoroutine(Waiter());
        }
    }
}
