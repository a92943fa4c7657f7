/*
 * Teleports this object to a random TeleportPositions entry, copying position and rotation. The
 * first jump comes after TimerMaxTeleport seconds, then at random 4 to 8.5 second intervals.
 */
using UnityEngine;

public class SlendrinaMenu : MonoBehaviour
{
    public Transform[] TeleportPositions;
    public float TimerTeleport;
    public float TimerMaxTeleport = 5f;

    private void Update()
    {
        TimerTeleport += Time.deltaTime;
        if(TimerTeleport < TimerMaxTeleport) { return; }

        int spotIndex = Random.Range(0, TeleportPositions.Length);
        transform.position = TeleportPositions[spotIndex].position;
        transform.rotation = TeleportPositions[spotIndex].rotation;

        TimerTeleport = 0f;
        TimerMaxTeleport = Random.Range(4f, 8.5f);
    }
}
