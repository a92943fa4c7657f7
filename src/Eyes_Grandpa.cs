/*
 * Decides each physics step whether the grandpa AI can see the player, and starts or ends its
 * chase. The difficulty pref picks a squared-distance view limit and how long the chase lasts
 * after sight is lost. A sighting needs a linecast whose first hit has the Player tag, the player
 * inside the camera's viewport, Enter_SC not reporting entered, and the AI not blind. The first
 * frame of a sighting fires one-off reactions. Unseen time then builds up in TimerStopVision until
 * it stops the chase, except while the AI is angry.
 */
using UnityEngine;

public class Eyes_Grandpa : MonoBehaviour
{
    public Camera CameraView;
    public float ViewRange = 100f;
    public GameObject Player;
    public bool IsChasing;
    public bool Seeing;
    public float TimerStopVision;
    public float MaxVisionConvinced = 4f;

    public AudioSource Talk;
    public AudioClip[] YappingClips;

    public float SquareMagnitude;
    public PlayerStatus PlayerStatus;
    public AI_Grandpa AI;
    public Enter_SC SC;

    public bool PlayerSpotted;

    public GameObject NoiseObjGranny;

    public AudioSource SeeS;

    public Escapes E;

    public HideVision HV;

    public float OriginalGrandpaPitch = 1f;

    public void FixedUpdate()
    {
        if (!AI || !Player || !CameraView) { return; }

        // A missing Diff key reads as 0. The clamp keeps the index valid for the six-entry tables
        // below.
        int Diff = PlayerPrefs.GetInt("Diff");
        Diff = Mathf.Clamp(Diff, 0, 5);

        bool playerHiding = AI.PlayerStatus != null && AI.PlayerStatus.HidingUnderThings;
        bool HidingOnTopOfSmth = HV != null && HV.HidingOnTop;
        
        // Hiding on top caps difficulty at 1, and at difficulty 0 it also counts as hiding.
        // Example: Diff 4 while hiding on top becomes 1, giving range 900 and an 8 s give-up, or 4
        // s if also hiding under something.
        if (HidingOnTopOfSmth && Diff > 1)
        {
            Diff = 1;
        }
        
        if (HidingOnTopOfSmth && Diff == 0)
        {
            playerHiding = true;
        }
        
        // ViewRange is compared with sqrMagnitude, so these are squared distances: 900 is 30
        // units.
        ViewRange = new float[] { 500, 900, 1200, 1500, 1500, 2500 }[Diff];

        MaxVisionConvinced = (
          playerHiding
          ? new float[] { 3f, 4f, 5f, 5.5f, 6f, 7.5f }
          : new float[] { 6f, 8f, 10f, 12f, 16f, 20f })[Diff];

        if (Talk != null)
        {
            if (!AI.IsDying)
            {
                Talk.pitch = OriginalGrandpaPitch;
                Talk.volume = 0.25f;
            }
            else
            {
                // While dying, the voice slides down in pitch and loses 0.25 volume per second,
                // reaching silence in about 1 s from 0.25. In FixedUpdate, Time.deltaTime is the
                // fixed step.
                Talk.pitch = Mathf.MoveTowards(Talk.pitch, 0f, 0.2f * Time.deltaTime);
                Talk.volume -= 0.25f * Time.deltaTime;
            }
        }

        Vector3 PlayerPos = Player.transform.position;

        SquareMagnitude = (PlayerPos - transform.position).sqrMagnitude;

        Vector3 screenPoint = CameraView.WorldToViewportPoint(PlayerPos);
        
        // Viewport x and y run from 0 to 1 across the camera's view. z > 0 rejects points behind
        // the camera.
        bool isPlayerInView =
            screenPoint.z > 0f
            && screenPoint.x > 0f
            && screenPoint.x < 1f
            && screenPoint.y > 0f
            && screenPoint.y < 1f;

        // Linecast reports the first collider on the line, so any wall or prop between the eyes
        // and the player blocks the sighting.
        if (Physics.Linecast(transform.position, PlayerPos, out RaycastHit hit) && hit.collider.CompareTag("Player") &&
           (SC == null || !SC.Entered_SC) && !AI.IsBlind)
        {
            if (SquareMagnitude < ViewRange & isPlayerInView)
            {
                AI.IsChasing = true;
                // This component's IsChasing is false only on the first frame of a sighting. The
                // noise object, voice line, ChaseAction, see sound and SeenOnce therefore fire
                // once per chase, not every step.
                if (!IsChasing)
                {
                    if (!AI.IsDying)
                    {
                        if (NoiseObjGranny)
                        {
                            Instantiate(
                                NoiseObjGranny,
                                AI.transform.position,
                                AI.transform.rotation
                            );
                        }

                        if (Talk != null && YappingClips != null && YappingClips.Length > 0)
                        {
                            Talk.PlayOneShot(YappingClips[Random.Range(0, YappingClips.Length)]);
                        }
                    }

                    AI.ChaseAction();

                    // The see sound needs Chase pref 3, and it is skipped when an active ally is
                    // already chasing.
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

        // The give-up timer doesn't advance while the AI is angry.
        if (AI.IsChasing && !AI.IsAngry)
        {
            if (!Seeing)
            {
                TimerStopVision += Time.deltaTime;
                // Example: not hiding at Diff 2, the chase stops after 10 s out of sight. Any
                // frame of sight resets the timer to 0.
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
