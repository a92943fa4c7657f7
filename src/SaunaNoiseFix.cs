/*
 * Each physics step, any object tagged "noiseobject" or "noiseobiect" in this trigger is moved to
 * RespawnPoint if the sauna door is open and unlocked, and to RespawnPointNo otherwise.
 */
using UnityEngine;
using UnityEngine.AI;

public class SaunaNoiseFix : MonoBehaviour
{
    public SaunaDeath Sdeath;
    public Transform RespawnPoint;
    public Transform RespawnPointNo; 

    public NavMeshObstacle Obstacle;

    private void OnTriggerStay(Collider other)
    {
        string tag = other.gameObject.tag;
        if (tag == "noiseobject" || tag == "noiseobiect")
        {
            Sauna sauna = Sdeath.Sauna;
            Transform TargetPoint = (!sauna.PutHandle && !sauna.Closed) ? RespawnPoint : RespawnPointNo;
            other.gameObject.transform.position = TargetPoint.position;

        }
    }
}
