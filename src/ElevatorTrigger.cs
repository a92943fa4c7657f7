/*
 * Sets FPS.InElev to true on each physics step the player-tagged collider stays in this trigger,
 * and clears it when the player leaves.
 */
using UnityEngine;

public class ElevatorTrigger : MonoBehaviour
{
    public MobileFPS FPS;
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            FPS.InElev = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            FPS.InElev = false;
        }
    }
}
