/*
 * HidingOnTop follows whether a Player-tagged collider is inside this trigger; it starts true, so
 * it reads true until the player first leaves.
 */
using UnityEngine;

public class HideVision : MonoBehaviour
{
    public bool HidingOnTop = true;

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            HidingOnTop = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            HidingOnTop = false;
        }
    }
}
