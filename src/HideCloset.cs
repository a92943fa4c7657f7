/*
 * While the player stays inside this closet trigger, it marks the player as hidden and decides,
 * per enemy, whether that enemy may open closets. The Hid flag on the shared ClosetUnhid component
 * gates one-time entry work: flagging an enemy as having lost the player and setting
 * PlayerStatus.HidingInClosets. The second block then runs on every stay frame, including the
 * first, because it tests the flag the first block has just set. An enemy that sees the player or
 * is angry is granted closet access; otherwise an existing grant is kept only while the player is
 * hiding in closets.
 */
using UnityEngine;

public class HideCloset : MonoBehaviour
{
    public PlayerStatus PlayerStatus;
    public AI_Granny Granny;
    public AI_Grandpa Grandpa;
    public ClosetUnhid UnHidScript;

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Hid is set inside this block, so the block below also runs in this same frame.
            if (!UnHidScript.Hid)
            {
                UnHidScript.Hid = true;

                // An enemy counts as having lost track only when it is not seeing and
                // TimerStopVision exceeds 0.7, the threshold shared by the hide scripts.
                if (!Granny.EnemyVision.Seeing && Granny.EnemyVision.TimerStopVision > 0.7f)
                {
                    Granny.UnSeenPlayer = true;
                }

                if (!Grandpa.EnemyVision.Seeing && Grandpa.EnemyVision.TimerStopVision > 0.7f)
                {
                    Grandpa.UnSeenPlayer = true;
                }

                if (Granny.EnemyVision.Seeing || Granny.IsAngry)
                {
                    Granny.CanOpenClosets = true;
                }

                if (Grandpa.EnemyVision.Seeing || Grandpa.IsAngry)
                {
                    Grandpa.CanOpenClosets = true;
                }
                // The closet flag is set once, on the first contact frame.
                PlayerStatus.HidingInClosets = true;            }
            if (UnHidScript.Hid)
            {
                if (Granny.EnemyVision.Seeing == true || Granny.IsAngry == true)
                {
                    Granny.CanOpenClosets = true;
                }
                else
                {
                    // With the enemy neither seeing nor angry, a permission already granted stays
                    // true only while HidingInClosets is set; any other case clears it.
                    if (PlayerStatus.HidingInClosets == true && Granny.CanOpenClosets == true)
                    {
                        
                    }
                    else
                    {
                        Granny.CanOpenClosets = false;
                    }
                }
                if (Grandpa.EnemyVision.Seeing == true || Grandpa.IsAngry == true)
                {
                    Grandpa.CanOpenClosets = true;
                }
                else
                {
                    if (PlayerStatus.HidingInClosets == true && Grandpa.CanOpenClosets == true)
                    {
                        
                    }
                    else
                    {
                        Grandpa.CanOpenClosets = false;
                    }
                }
            }
        }
    }
}
