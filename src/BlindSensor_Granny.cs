/*
 * Calls Enemy.SensorPlayer each physics step a Player-tagged collider stays in this trigger.
 */
using UnityEngine;

public class BlindSensor_Granny : MonoBehaviour
{
    public AI_Granny Enemy;
    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            Enemy.SensorPlayer();
        }
    }
}
