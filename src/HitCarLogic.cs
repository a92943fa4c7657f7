/*
 * When a collider tagged "granny" or "granpa" enters this trigger, it kills that enemy through
 * EnemyController, unless the enemy is already dead or has caught the player.
 */
using UnityEngine;

public class HitCarLogic : MonoBehaviour
{
    public EnemyController Status;

    private void OnTriggerEnter(Collider Obj)
    {   
        if (Obj.gameObject.tag == "granny")
        {
            EnemyController enemyct = Status.GetComponent<EnemyController>();
            if (enemyct.GrannyKilled == false)
            {
                if (enemyct.Granny.GetComponent<AI_Granny>().CaughtPlayer == false) 
                {
                    enemyct.GrannyDeath(false);
                }
            }
        }

        if (Obj.gameObject.tag == "granpa")
        {
            // In this branch each reference is checked for null and the method returns early if
            // one is missing.
            if (Status == null) return;

            EnemyController enemyct = Status.GetComponent<EnemyController>();
            if (enemyct == null || enemyct.GrandpaKilled || enemyct.Grandpa == null)
                return;

            AI_Grandpa grandpaAI = enemyct.Grandpa.GetComponent<AI_Grandpa>();
            // An enemy that has caught the player survives the hit.
            if (grandpaAI != null && grandpaAI.CaughtPlayer == false)
                {
                    enemyct.GrandpaDeath(false);
                }
        }
    }
}
