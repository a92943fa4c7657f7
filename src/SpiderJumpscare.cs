/*
 * Shows a spider jumpscare when the player enters the trigger, then re-arms after a cooldown. The
 * AbleToSpider flag is cleared on trigger and set again only by the coroutines after
 * TimerBackSpider seconds. SpiderTimerOff starts the same cooldown from outside without showing
 * the spider.
 */
using System.Collections;
using UnityEngine;

public class SpiderJumpscare : MonoBehaviour
{
    public GameObject Spider;
    public float TimerBackSpider = 60f;
    public bool AbleToSpider = true;
    public AudioSource Source;
    public void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player") || !AbleToSpider) return;
        // The flag is cleared before the component checks, so a missing Animation still consumes
        // the trigger, and nothing re-arms it in that case.
        AbleToSpider = false;
        Spider.SetActive(true);
        Animation animation = Spider ? Spider.GetComponent<Animation>() : null;
        if (!animation) return;
        animation.Play("jump");
        animation["jump"].speed = 2f;
        StartCoroutine(SpiderAction());
        Source.Play();
    }

    /// <summary>
    /// Timeline after triggering: 0.3 s at speed 2, 1.1 s at 0.3, then 1 s at 1.4 before hiding.
    /// With the default 60 s cooldown, the trigger re-arms about 62.4 s after entry.
    /// </summary>
    private IEnumerator SpiderAction()
    {
        yield return new WaitForSeconds(0.3f);
        Animation animation = Spider.GetComponent<Animation>();
        if (!animation) yield break;
        animation["jump"].speed = 0.3f;
        yield return new WaitForSeconds(1.1f);
        animation = Spider.GetComponent<Animation>();
        if (!animation) yield break;
        animation["jump"].speed = 1.4f;
        yield return new WaitForSeconds(1f);
        Spider.SetActive(false);
        yield return new WaitForSeconds(TimerBackSpider);
        AbleToSpider = true;
    }

    public void SpiderTimerOff()
    {
        // A separate coroutine is used here, so re-arming doesn't wait for the hide sequence; if
        // SpiderAction is also running, both later set AbleToSpider to true.
        StartCoroutine(Restart());
        AbleToSpider = false;
    }

    private IEnumerator Restart()
    {
        yield return new WaitForSeconds(TimerBackSpider);
        AbleToSpider = true;
    }
}
