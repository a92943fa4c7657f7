/*
 * Mirrors whether a Player-tagged collider is inside this trigger into PlayerStatus.HidingFromMom,
 * setting it on enter and clearing it on exit.
 */
using UnityEngine;

public class HideMomLogic : MonoBehaviour
{
    public PlayerStatus PlayerStatus;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            PlayerStatus.HidingFromMom = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerStatus.HidingFromMom = false;
        }
    }
}
