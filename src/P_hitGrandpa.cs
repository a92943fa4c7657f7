/*
 * Passes a pepper hit to Grandpa only when Grandpa is not already peppered, not dying and has not
 * caught the player.
 */
using UnityEngine;

public class P_hitGrandpa : MonoBehaviour
{
	public AI_Grandpa Grandpa;

	public void HitAttempt()
	{
		if (!Grandpa.PepperedEnemy && !Grandpa.IsDying && !Grandpa.CaughtPlayer)
		{
			Grandpa.PepperHit();
		}
	}
}
