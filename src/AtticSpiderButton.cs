/*
 * Closes the wood hatch and deactivates the spider one second later, when called or hit by an
 * arrow. It does nothing if the spider is already stopped, chasing or stinging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AtticSpiderButton : MonoBehaviour
{
    public Animation WoodPiece;
    public GameObject Spider;
    public SpiderAggro SpiderAggro;
    public AtticSpider AtticSpider;

    public void StopSpider()
    {
        if (SpiderAggro.StopAggro)
            return;
        if (AtticSpider.IsTargetingPlayer || AtticSpider.IsKilling)
            return;
        SpiderAggro.StopAggro = true;
        StartCoroutine(TimerStop());
        // The hatch sound and animation need an AudioSource on WoodPiece. Without one, the spider
        // is still removed.
        AudioSource wood = WoodPiece ? WoodPiece.GetComponent<AudioSource>() : null;

        if (!wood)
            return;

        wood.Play();
        WoodPiece.Play("SpiderLuckaClose");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("arrow"))
        {
            StopSpider();
        }
    }

    IEnumerator TimerStop()
    {
        yield return new WaitForSeconds(1);
        Spider.SetActive(false);
    }
}
