/*
 * Plays the clock's chime and animation and spawns a noise object when the player walks in, but
 * only while the chime is not already playing.
 */
using UnityEngine;

public class TriggerClockNoise : MonoBehaviour
{
    public GameObject Clock;
    public GameObject NoiseObj;
    public GameObject NoiseObjGrandpa;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && Clock != null)
        {
            AudioSource source = Clock.GetComponent<AudioSource>();

            // The isPlaying check acts as the cooldown: re-entering during the chime spawns no
            // noise.
            if (source != null && !source.isPlaying)
            {
                Instantiate(NoiseObj, transform.position, transform.rotation);
                source.Play();
                Clock.GetComponent<Animation>().Play("Klocka");
                // On difficulty 5, a second noise object is spawned as well.
                if(PlayerPrefs.GetInt("Diff") == 5)
                {
                    Instantiate(NoiseObjGrandpa, transform.position, transform.rotation);
                }
            }
        }
    }
}
