/*
 * Marks the linked holder's DeathFall flag on every physics step while the player is inside this
 * zone.
 */
using UnityEngine;

public class TriggerFallDeath : MonoBehaviour
{
    public FallingHolder FH;

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            FH.DeathFall = true;
        }
    }
}
