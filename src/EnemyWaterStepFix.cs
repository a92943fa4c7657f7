/*
 * While an enemy collider tagged "granny" or "granpa" stays in this trigger, that enemy's
 * EnemyFootstep plays water steps.
 */
using UnityEngine;

// Flags enemy footsteps as "in water" while the enemy is inside this water trigger.
public class EnemyWaterStepFix : MonoBehaviour
{
    public EnemyFootstep GrannySteps;
    public EnemyFootstep GrandpaSteps;

    private const string GrannyTag = "granny";
    private const string GrandpaTag = "granpa";

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == GrannyTag)
        {
            GrannySteps.InWater = true;
        }

        if (other.gameObject.tag == GrandpaTag)
        {
            GrandpaSteps.InWater = true;
        }
    }

    /// <summary>
    /// Exit sets InWater to false, and it stays false until the next OnTriggerStay from a matching
    /// collider.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == GrannyTag)
        {
            GrannySteps.InWater = false;
        }

        if (other.gameObject.tag == GrandpaTag)
        {
            GrandpaSteps.InWater = false;
        }
    }
}
