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
                // Stops at the first null entry, so clips after it are not preloaded.
                break;
            }
            C.LoadAudioData();
        }
        Destroy(GetComponent<AudioPrewarm>());
    }
}
