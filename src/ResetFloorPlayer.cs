/*
 * When the player enters this trigger, teleports the Player object to PositionPlayerToBasement,
 * then clears every hiding flag and resets each AI_Granny and AI_Grandpa's record of the player.
 * Nothing happens if Player has no CharacterController.
 */
using UnityEngine;

public class ResetFloorPlayer : MonoBehaviour
{
    public GameObject Player;
    public Transform PositionPlayerToBasement;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Player" || Player == null)
            return;

        CharacterController characterController = Player.GetComponent<CharacterController>();
        if (characterController != null)
        {
            // The controller is disabled around the teleport because an enabled
            // CharacterController overrides a direct change to transform.position.
            characterController.enabled = false;
            Player.transform.position = PositionPlayerToBasement.position;
            characterController.enabled = true;
            ClearHidingState();
        }
    }

    private void ClearHidingState()
    {
        foreach (PlayerStatus status in FindObjectsByType<PlayerStatus>(FindObjectsSortMode.None))
        {
            status.HidingUnderThings = false;
            status.HidingInClosets = false;
            status.HidingFromHouseEnemy = false;
        }

        foreach (HideFix hideFix in FindObjectsByType<HideFix>(FindObjectsSortMode.None))
        {
            hideFix.isPlayerHidden = false;
        }

        Vector3 playerPosition = Player.transform.position;
        // FindObjectsInactive.Include also reaches disabled AI objects; PlayerSpot falls back to
        // this Player when the AI's own Player reference is unset.
        foreach (AI_Granny granny in FindObjectsByType<AI_Granny>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            granny.UnSeenPlayer = false;
            granny.CanOpenClosets = false;
            granny.PlayerSpot = granny.Player ? granny.Player : Player.transform;
            // PlayerPos gets the position read after the teleport, not the spot where the player
            // was hiding.
            granny.PlayerPos = playerPosition;
        }

        foreach (AI_Grandpa grandpa in FindObjectsByType<AI_Grandpa>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            grandpa.UnSeenPlayer = false;
            grandpa.CanOpenClosets = false;
            grandpa.PlayerSpot = grandpa.Player ? grandpa.Player : Player.transform;
            grandpa.PlayerPos = playerPosition;
        }
    }
}
