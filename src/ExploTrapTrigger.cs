/*
 * A player entering the trigger starts a countdown that plays the beep clip at this object before
 * each listed wait: 17 beeps over 2.4 s, getting faster. The explosion prefab then spawns at
 * PointExpl. TriggeredBoom blocks re-arming until 45 s after the blast.
 */
using System.Collections;
using UnityEngine;

public class ExploTrapTrigger : MonoBehaviour
{
    public GameObject ExplosionObj;
    public AudioClip BeepWarning;
    public bool TriggeredBoom;
    public Transform PointExpl;

    void OnTriggerEnter (Collider o)
    {
        if (o.gameObject.tag == "Player" && !TriggeredBoom)
        {
            TriggeredBoom = true;
            StartCoroutine(TimerExplosion());
        }
    }

    IEnumerator TimerExplosion()
    {
        foreach (float item in new float[]
        {
            0.5f, 0.3f, 0.2f, 0.1f, 0.1f,
            0.1f, 0.1f, 0.1f, 0.1f, 0.1f,
            0.1f, 0.1f, 0.1f, 0.1f, 0.1f,
            0.1f, 0.1f
        })
        {
            AudioSource.PlayClipAtPoint(BeepWarning, transform.position);
            yield return new WaitForSeconds(item);
        }
        Instantiate(ExplosionObj, PointExpl.position, PointExpl.rotation);
        StartCoroutine(WaiterBoom());
    }

    IEnumerator WaiterBoom()
    {
        // This wait starts only after the explosion, so the trap is unavailable for about 47.4 s
        // from the moment it was triggered.
        yield return new WaitForSeconds(45);
        TriggeredBoom = false;
    }
}
