/*
 * When the player enters this trigger, it marks them as hiding under things and pins both enemies'
 * PlayerPos to PosFixPlayerOn. An enemy that is not seeing, with TimerStopVision over 0.7, is
 * flagged as having lost the player. Leaving clears the flag and resets both enemies' closet
 * permission and lost-player flag.
 */
using UnityEngine;

public class HideFixAttic : MonoBehaviour
{
    public PlayerStatus PlayerStatus;
    public Transform PosFixPlayerOn;
    public AI_Granny Granny;
    public AI_Grandpa Grandpa;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerStatus.HidingUnderThings = true;
            // PlayerPos is a Vector3, so the spot's position is copied once on entry and later
            // moves of the spot are not followed.
            Granny.PlayerPos = PosFixPlayerOn.transform.position;
            Grandpa.PlayerPos = PosFixPlayerOn.transform.position;

            if (!Granny.EnemyVision.Seeing && Granny.EnemyVision.TimerStopVision > 0.7f)
            {
                Granny.UnSeenPlayer = true;
            }

            if (!Grandpa.EnemyVision.Seeing && Grandpa.EnemyVision.TimerStopVision > 0.7f)
            {
                Grandpa.UnSeenPlayer = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerStatus.HidingUnderThings = false;
            Granny.CanOpenClosets = false;
            Granny.UnSeenPlayer = false;
            Grandpa.CanOpenClosets = false;
            Grandpa.UnSeenPlayer = false;
        }
    }
}
