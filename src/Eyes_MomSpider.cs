/*
 * Checks each physics step whether the mom spider sees the player, and ends her chase after a
 * difficulty-based time out of sight. Here sight requires Enter_SC to report the player entered
 * and the player not hiding from her. The linecast uses the LayerIgnore mask. The give-up path
 * resets the AI's chase state directly, sends it back to waypoint walking and may set WebPregnant.
 * That reset is skipped while the AI is eating, but this component's own chase flag and scream
 * object are still cleared.
 */
using UnityEngine;

public class Eyes_MomSpider : MonoBehaviour
{
    public Camera CameraView;
    public float ViewRange = 100f;
    public GameObject Player;
    public bool IsChasing;
    public bool Seeing;
    public float TimerStopVision;
    public float MaxVisionConvinced = 4f;

    public float SquareMagnitude;

    public GameObject ScreamSee;

    public PlayerStatus PlayerStatus;
    public AI_MomSpider AI;

    public LayerMask LayerIgnore;

    public void FixedUpdate()
    {
        // A Diff outside 0–5 matches no case, so ViewRange and MaxVisionConvinced keep their
        // previous values.
        switch (PlayerPrefs.GetInt("Diff"))
        {
            case 0:
                {
                    ViewRange = 500;
                    MaxVisionConvinced = 4f;
                    break;
                }
            case 1:
                {
                    ViewRange = 900;
                    MaxVisionConvinced = 6f;
                    break;
                }
            case 2:
                {
                    ViewRange = 1200;
                    MaxVisionConvinced = 7f;
                    break;
                }
            case 3:
                {
                    ViewRange = 1500;
                    MaxVisionConvinced = 8f;
                    break;
                }
            case 4:
                {
                    ViewRange = 1500;
                    MaxVisionConvinced = 10f;
                    break;
                }
            case 5:
                {
                    ViewRange = 2500;
                    MaxVisionConvinced = 13f;
                    break;
                }
        }

        SquareMagnitude = (Player.transform.position - transform.position).sqrMagnitude;

        Vector3 screenPoint = CameraView.WorldToViewportPoint(Player.transform.position);
        
        bool isPlayerInView =
            screenPoint.z > 0f
            && screenPoint.x > 0f
            && screenPoint.x < 1f
            && screenPoint.y > 0f
            && screenPoint.y < 1f;

        // The mask limits which layers the line can hit, and the first hit must still carry the
        // Player tag.
        if (Physics.Linecast(transform.position, Player.transform.position, out RaycastHit hit, LayerIgnore) &&
            hit.collider.CompareTag("Player") && !PlayerStatus.HidingFromMom && AI.SC.Entered_SC)
        {
            if (SquareMagnitude < ViewRange & isPlayerInView)
            {
                AI.IsChasing = true;
                if (!IsChasing)
                {
                    AI.ChaseAction();
                    // The scream object appears on the first sighting unless the AI is hit.
                    if (!AI.IsHit)
                    {
                        ScreamSee.SetActive(true);
                    }
                }
                IsChasing = true;
                Seeing = true;
            }
            else
                Seeing = false;
        }
        else
            Seeing = false;

        if (AI.IsChasing && !AI.IsAngry)
        {
            if (!Seeing)
            {
                TimerStopVision += Time.deltaTime;
                // Example: at Diff 1 the limit is 6 s, and after 6 s unseen the timer resets
                // whether or not the AI is eating.
                if (TimerStopVision >= MaxVisionConvinced)
                {
                    TimerStopVision = 0;
                    // While eating, AI.IsChasing stays true, so the timer counts again from the
                    // next step and the reset is retried after another full interval.
                    if (!AI.IsEating)
                    {
                        AI.IsChasing = false;
                        AI.BC.enabled = false;
                        AI.ScreenEffects.NormalSee = false;
                        AI.BG.MomHunting = false;
                        AI.Eyes.IsChasing = false;
                        AI.Eyes.ScreamSee.SetActive(false);
                        AI.ChooseWaypoint();
                        AI.IsWalking = true;
                        AI.IsIdle = false;
                        AI.RunningToPoint = false;
                        if (AI.CapableOfWebs)
                        {
                            AI.WebPregnant = true;
                        }
                    }
                    IsChasing = false;
                    ScreamSee.SetActive(false);
                }
            }
            else
            {
                TimerStopVision = 0;
            }
        }
    }
}
