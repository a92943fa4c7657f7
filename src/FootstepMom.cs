/*
 * Each call to Step plays a random clip from Steps through Audio.
 */
using UnityEngine;

public class FootstepMom : MonoBehaviour
{
    public AudioSource Audio;
    public AudioClip[] Steps;

    public void Step()
    {
        Audio.PlayOneShot(Steps[Random.Range(0, Steps.Length)]);
    }
}
