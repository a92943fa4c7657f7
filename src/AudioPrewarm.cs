using UnityEngine;

public class AudioPrewarm : MonoBehaviour
{
    public AudioClip[] Clip;

    void Start()
    {
        foreach (AudioClip C in Clip)
        {
            if(C == null)
            {
                // A null entry is skipped; the clips after it are still preloaded.
                continue;
            }
            C.LoadAudioData();
        }
        Destroy(GetComponent<AudioPrewarm>());
    }
}
