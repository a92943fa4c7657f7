/*
 * Keeps the linked NoiseDropCheck's CanRepos true while a Player-tagged collider stays in this
 * trigger, and clears it once that collider leaves.
 */
using UnityEngine;

public class NoisePlayerPresent : MonoBehaviour
{
    public NoiseDropCheck DropCheck;
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            DropCheck.CanRepos = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            DropCheck.CanRepos = false;
        }
    }
}
