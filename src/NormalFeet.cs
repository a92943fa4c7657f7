using UnityEngine;

public class NormalFeet : MonoBehaviour
{
    public AudioClip[] Sounds;
    public void PlayThem()
    {
       // The int form of Random.Range excludes Sounds.Length, so each index is valid.
       int index = Random.Range(0, Sounds.Length);
      
            AudioSource src = GetComponent<AudioSource>();
            if (src != null)
            {
                src.PlayOneShot(Sounds[index]);
            }
        
    }
}
