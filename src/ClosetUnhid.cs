/*
 * When the player stays in this trigger while Hid is set, clears the hiding state once and resets
 * both AIs' closet-opening and unseen flags.
 */
using UnityEngine;

public class ClosetUnhid : MonoBehaviour
{
    public PlayerStatus PlayerStatus;
    public AI_Granny Granny;
    public AI_Grandpa Grandpa;
    public bool Hid;
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player" && Hid)
        {
            Hid = false;
            PlayerStatus.HidingInClosets = false;
            Granny.CanOpenClosets = false;
            Granny.UnSeenPlayer = false;
            Grandpa.CanOpenClosets = false;
            Grandpa.UnSeenPlayer = false;
        }
    }
}
