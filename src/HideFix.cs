/*
 * Each frame, casts a ray from this object toward the player, and if something on RaycastMask lies
 * between them within DistancePlayerDetected, points both enemies' PlayerSpot at the fixed
 * PosFixPlayerOn transform. Otherwise it points them back at their own Player. isPlayerHidden
 * holds the current state, so each switch happens only when the state changes.
 */
using UnityEngine;

public class HideFix : MonoBehaviour
{
    public PlayerStatus PlayerStatus;
    public Transform PosFixPlayerOn;
    public AI_Granny Granny;
    public AI_Grandpa Grandpa;

    public float DistancePlayerDetected = 2f;
    public Transform PlayerTransform;
    public LayerMask RaycastMask;
    public bool isPlayerHidden = false;
    public bool InTR;
    public bool ForBY;
    public BGManager BGM;

    void Update()
    {
        if (PlayerTransform == null)
            return;

        float distanceToPlayer = Vector3.Distance(transform.position, PlayerTransform.position);
        Vector3 playerDir = (PlayerTransform.position - transform.position).normalized;

        bool blocked = Physics.Raycast(
            transform.position,
            playerDir,
            distanceToPlayer,
            RaycastMask
        );

        // A hit beyond the detection range never counts; with the default of 2, a player 3 units
        // away is treated as unblocked.
        if (DistancePlayerDetected < distanceToPlayer)
            blocked = false;

        // InTR, set by HideDisable, vetoes hiding; when ForBY is set, hiding also needs
        // BGM.InOutside.
        if (blocked && !InTR && (!ForBY || BGM.InOutside))
        {
            if (!isPlayerHidden)
                EnterHideState();
        }
        else
        {
            if (isPlayerHidden)
                ExitHideState();
        }
    }

    public void EnterHideState()
    {
        isPlayerHidden = true;
        // A Transform is assigned, so the enemies follow PosFixPlayerOn if it moves.
        Granny.PlayerSpot = PosFixPlayerOn.transform;
        Grandpa.PlayerSpot = PosFixPlayerOn.transform;
    }

    public void ExitHideState()
    {
        isPlayerHidden = false;
        Granny.PlayerSpot = Granny.Player.transform;
        Grandpa.PlayerSpot = Grandpa.Player.transform;
    }
}
