/*
 * Sets CanSplash on the linked WaterSplash when a Player-tagged collider enters.
 */
using UnityEngine;

public class Activate_Splash : MonoBehaviour
{
    public WaterSplash WS;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            WS.CanSplash = true;
        }
    }
}
