/*
 * On Start, picks one of funnySounds at random and plays it on audio.
 */
using UnityEngine;

public class RandomRadioTrack : MonoBehaviour
{
    public AudioSource audio;
    public AudioClip[] funnySounds;

    void Start()
    {
        audio.clip = funnySounds[Random.Range(0, funnySounds.Length)];
        audio.Play();
    }
}
