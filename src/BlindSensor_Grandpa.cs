/*
 * Calls Enemy.SensorPlayer each physics step a Player-tagged collider stays in this trigger.
 */
using UnityEngine;

public class BlindSensor_Grandpa : MonoBehaviour
{
    public AI_Grandpa Enemy;
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Enemy.SensorPlayer();
        }
    }
}
