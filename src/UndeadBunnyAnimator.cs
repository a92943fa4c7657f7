/*
 * Passes its Launch and Stop calls straight on to the linked bunny's RandomWaypoint and
 * StopTravel.
 */
using UnityEngine;

public class UndeadBunnyAnimator : MonoBehaviour
{
    public UndeadBunny UB;

    public void Launch()
    {
        UB.RandomWaypoint();
    }
    public void Stop()
    {
        UB.StopTravel();
    }
}
