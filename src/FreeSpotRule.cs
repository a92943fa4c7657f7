/*
 * Holds only public settings, including links to other FreeSpotRule instances, and has no behavior
 * of its own.
 */
using UnityEngine;

public class FreeSpotRule : MonoBehaviour
{
    public bool deactivateSpotSpawn;
    public bool specificAreaOnly;
    public float itemsWithinSame;
    public float itemsWithinMax = 2;
    public FreeSpotRule[] linkedSpots = new FreeSpotRule[0];
}
