/*
 * Runs the granny AI's sight check every physics step. Difficulty picks a squared-distance view
 * limit and a give-up time. A sighting needs a linecast whose first hit has the Player tag, the
 * player on screen, Enter_SC not entered, and the AI not blind. The first frame of a sighting
 * calls ChaseAction and fires one-off alerts. Time out of sight builds up until the chase is
 * stopped, unless the AI is angry.
 */
using UnityEngine;

public class Eyes_Granny : MonoBehaviour
{
    public Camera CameraView;
    public float ViewRange = 100f;
    public GameObject Player;
    public bool IsChasing;
    public bool Seeing;
    public float TimerStopVision;
    public float MaxVisionConvinced = 4f;

    public float SquareMagnitude;
    public PlayerStatus PlayerStatus;
    public AI_Granny AI;
    public Enter_SC SC;

    public bool PlayerSpotted;

    public AudioSource SeeS;

    public Escapes E;

    public HideVision HV;

    public void FixedUpdate()
    {
        if (!AI || !Player || !CameraView) { return; }

        // A missing Diff key reads as 0. The clamp keeps indexing inside the six-entry tables.
        int Diff = PlayerPrefs.GetInt("Diff");
        Diff = Mathf.Clamp(Diff, 0, 5);

        bool playerHiding = AI.PlayerStatus != null && AI.PlayerStatus.HidingUnderThings;

        // Hiding on top drops to the easiest setting: range 500 and a 6 s give-up, or 3 s if also
        // hiding under something.
        if (HV != null && HV.HidingOnTop)
        {
            Diff = 0;
        }

        // These are compared with sqrMagnitude, so they are squared distances: 2500 is 50 units.
        ViewRange = new float[] { 500, 900, 1200, 1500, 1500, 2500 }[Diff];

        MaxVisionConvinced = (
          playerHiding
          ? new float[] { 3f, 4f, 5f, 5.5f, 6f, 7.5f }
          : new float[] { 6f, 8f, 10f, 12f, 16f, 20f })[Diff];

        Vector3 PlayerPos = Player.transform.position;

        SquareMagnitude = (PlayerPos - transform.position).sqrMagnitude;

        Vector3 screenPoint = CameraView.WorldToViewportPoint(PlayerPos);
        
        bool isPlayerInView =
            screenPoint.z > 0f
            && screenPoint.x > 0f
            && screenPoint.x < 1f
            && screenPoint.y > 0f
            && screenPoint.y < 1f;

        // Linecast reports the first collider hit, so anything between the eyes and the player
        // blocks sight.
        if (Physics.Linecast(transform.position, PlayerPos, out RaycastHit hit) && hit.collider.CompareTag("Player") &&
           (SC == null || !SC.Entered_SC) && !AI.IsBlind)
        {
            if (SquareMagnitude < ViewRange & isPlayerInView)
            {
                AI.IsChasing = true;
                // Only the first frame of a sighting passes, so ChaseAction, the see sound and
                // SeenOnce fire once per chase.
                if (!IsChasing)
                {
                    AI.ChaseAction();

                    if (!AI.Ally || !AI.Ally.gameObject.activeSelf || !AI.Ally.IsChasing)
                    {
                        if (PlayerPrefs.GetInt("Chase") == 3 && SeeS != null)
                        {
                            SeeS.Play();
                        }
                    }

                    if (!AI.IsDying && E != null)
                    {
                        E.SeenOnce = true;
                    }
                }
                IsChasing = Seeing = true;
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
                // Example: at Diff 3, not hiding, 12 s unseen ends the chase.
                if (TimerStopVision >= MaxVisionConvinced)
                {
                    TimerStopVision = 0;
                    AI.StopChase();
                    IsChasing = false;
                }
            }
            else
            {
                AI.UnSeenPlayer = false;
                TimerStopVision = 0;
            }
        }
    }
}
