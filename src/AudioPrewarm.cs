using UnityEngine;

public class AudioPrewarm : MonoBehaviour
{
    public AudioClip[] Clip;

    void Start()
    {
        foreach (AudioClip clip in Clip)
        {
            if(clip == null)
            {
                // A null entry is skipped; the clips after it are still preloaded.
                continue;
            }
            clip.LoadAudioData();
        }
        Destroy(GetComponent<AudioPrewarm>());
    }
}
