/*
 * Makes a floorboard creak when the player steps on it. It spawns a noise object and plays the
 * sound at a slightly random pitch, then stays quiet for Number seconds.
 */
using UnityEngine;
using System.Collections;

public class TriggerCreakNoise : MonoBehaviour
{
    public bool CanCreak = true;
    public GameObject NoiseObj;
    public float Number = 3;

    void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player") || !CanCreak)
        {
            return;
        }
        // The cooldown starts before the AudioSource check, so the noise object and the cooldown
        // still apply when this object has no AudioSource.
        CanCreak = false;
        StartCoroutine(WaitForNextCreak());
        Instantiate(NoiseObj, transform.position, transform.rotation);
        var source = GetComponent<AudioSource>();
        if (!source) return;
        // Random.Range on integers excludes the upper bound, so this picks 0, 1 or 2, with one
        // pitch for each case.
        switch (Random.Range(0, 3))
        {
            case 0:
                source.pitch = 0.95f; 
                break;
            case 1:
                source.pitch = 1f;
                break;
            case 2:
                source.pitch = 1.05f;
                break;
        }
        source.Play();
    }

    IEnumerator WaitForNextCreak()
    {
        yield return new WaitForSeconds(Number);
        CanCreak = true;
    }
}
