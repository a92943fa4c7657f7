/*
 * Stateless helpers for hiding spots. Enter decides, per enemy, whether hiding counts as being
 * spotted or as losing the player, and StillNear rechecks how close the player is to a spot's
 * collider.
 */
using UnityEngine;

public static class HideSpot
{
    public static void Enter(Eyes_Granny granny, Eyes_Grandpa grandpa)
    {
        // Seeing with TimerStopVision under 0.7 means spotted, and not seeing with it over 0.7
        // means lost; any other mix, or exactly 0.7, changes nothing.
        if (granny.Seeing && granny.TimerStopVision < 0.7f)
        {
            granny.PlayerSpotted = true;
        }
        else if (!granny.Seeing && granny.TimerStopVision > 0.7f)
        {
            granny.AI.UnSeenPlayer = true;
        }

        if (grandpa.Seeing && grandpa.TimerStopVision < 0.7f)
        {
            grandpa.PlayerSpotted = true;
        }
        else if (!grandpa.Seeing && grandpa.TimerStopVision > 0.7f)
        {
            grandpa.AI.UnSeenPlayer = true;
        }
    }

    public static bool StillNear(Component spot, GameObject player, bool near, bool hidden)
    {
        // Returns near unchanged unless the player was near, is not hidden and is active in the
        // hierarchy.
        if (!near || hidden || player == null || !player.activeInHierarchy)
            return near;

        Collider col = spot.GetComponent<Collider>();
        if (col == null)
            return near;

        Vector3 playerPos = player.transform.position;
        // Compares the squared distance to the collider's nearest point against 1, so near holds
        // within 1 unit; a player 0.8 away gives 0.64 and true.
        return (col.ClosestPoint(playerPos) - playerPos).sqrMagnitude <= 1f;
    }
}
