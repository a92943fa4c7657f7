/*
 * Moves objects tagged with either listed noise tag to RespawnPoint on entry, but only while
 * CanRepos is set, which NoisePlayerPresent controls.
 */
using UnityEngine;

public class NoiseDropCheck : MonoBehaviour
{
    public bool CanRepos;
    public Transform RespawnPoint;
    void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.tag;
        if (tag == "noiseobject" || tag == "noiseobiect")
        {
            if (CanRepos)
            {
                other.gameObject.transform.position = RespawnPoint.position;
            }
     }
    }
}
