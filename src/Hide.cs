/*
 * Turns a trigger volume into a hiding spot for the player. RegularHide, UnderStuffHide and
 * ClosetHiding can be combined. On entry, an enemy that is not seeing the player, with
 * TimerStopVision above 0.7, is marked as having lost them. A closet also lets an enemy that is
 * seeing the player, or is angry, open closets. On exit, both enemies' flags are cleared whatever
 * kind the spot is.
 */
using UnityEngine;

public class Hide : MonoBehaviour
{
    public PlayerStatus PlayerStatus;

    public bool RegularHide = true;
    public bool UnderStuffHide;
    public bool ClosetHiding;

    public AI_Granny Granny;
    public AI_Grandpa Grandpa;

    private void OnTriggerEnter(Collider other){
		if (!other.gameObject.CompareTag("Player")) return;
		if (RegularHide)
			PlayerStatus.HidingFromHouseEnemy = true;
		if (UnderStuffHide){
			PlayerStatus.HidingUnderThings = true;
			// Both enemies get the player's position as of entering the spot.
			Granny.PlayerPos = PlayerStatus.Player.transform.position;
			Grandpa.PlayerPos = PlayerStatus.Player.transform.position;
			if (!Granny.EnemyVision.Seeing && 0.7f < Granny.EnemyVision.TimerStopVision)
				Granny.UnSeenPlayer = true;
			if (!Grandpa.EnemyVision.Seeing && 0.7f < Grandpa.EnemyVision.TimerStopVision)
				Grandpa.UnSeenPlayer = true;
		}
		if (ClosetHiding){
			if (!Granny.EnemyVision.Seeing && 0.7f < Granny.EnemyVision.TimerStopVision)
				Granny.UnSeenPlayer = true;
			if (Granny.EnemyVision.Seeing || Granny.IsAngry)
				Granny.CanOpenClosets = true;
			if (!Grandpa.EnemyVision.Seeing && 0.7f < Grandpa.EnemyVision.TimerStopVision)
				Grandpa.UnSeenPlayer = true;
			if (Grandpa.EnemyVision.Seeing || Grandpa.IsAngry)
				Grandpa.CanOpenClosets = true;
			PlayerStatus.HidingInClosets = true;
		}
	}

	private void OnTriggerExit(Collider other){
		if (!other.gameObject.CompareTag("Player")) return;
		if (RegularHide)
			PlayerStatus.HidingFromHouseEnemy = false;
		if (UnderStuffHide)
			PlayerStatus.HidingUnderThings = false;
		if (ClosetHiding)
			PlayerStatus.HidingInClosets = false;
		// These resets do not depend on the hide type, so leaving any spot clears them.
		Granny.CanOpenClosets = false;
		Granny.UnSeenPlayer = false;
		Grandpa.CanOpenClosets = false;
		Grandpa.UnSeenPlayer = false;
	}
}
