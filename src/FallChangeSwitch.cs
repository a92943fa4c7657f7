using UnityEngine;

// Resets the fall duration threshold for landing damage when the player enters.
public class FallChangeSwitch : MonoBehaviour
{
    public FallingHolder FH;

    void OnTriggerEnter (Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Sets the same value as FallingHolder's default of 1.
            FH.FallDurationHold = 1f;
        }
    }
}
