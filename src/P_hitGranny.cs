/*
 * Calls PepperHit only when Granny is not peppered, dying or holding the player.
 */
using UnityEngine;

public class P_hitGranny : MonoBehaviour
{
	public AI_Granny Granny;

	public void HitAttempt()
	{
		if (!Granny.PepperedEnemy && !Granny.IsDying && !Granny.CaughtPlayer)
		{
			Granny.PepperHit();
		}
	}
}
