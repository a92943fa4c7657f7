/*
 * Measures how long the player's CharacterController has been airborne and turns that into a
 * landing outcome. The outcome is a small landing, a bad landing that freezes movement while
 * playerLandBad plays, or a fatal fall when DeathFall is set. fallDuration grows at Speed per
 * second while off the ground and outside an elevator. DurateCan grows faster and drives the
 * falling sound. HandleLanding starts WaitForAnimationEnd, which restores movement and camera
 * after the clip and then clears isLanding and Damaged. FallToZero and FallChangeSwitch change
 * these thresholds and timers from outside.
 */
using System.Collections;
using UnityEngine;

public class FallingHolder : MonoBehaviour
{
    public CharacterController ch;
    public MobileFPS FPS;
    public PlayerStatus PlayerStatus;
    public PickRay Ray1;
    public DoorRay Ray2;

    public Animation playerAnimation;

    /// <summary>
    /// This is the fallDuration above which touching ground counts as a bad landing.
    /// </summary>
    public float FallDurationHold = 1f;
    public float FallChecker = 1f;

    /// <summary>
    /// Past this value the fall lands badly in mid-air, or kills on touchdown when DeathFall is
    /// set. At Speed 0.3 that takes about 11.7 s of air time.
    /// </summary>
    public float FallMega = 3.5f;

    /// <summary>
    /// This is the fallDuration gained per second airborne. At 0.3, a FallDurationHold of 1 is
    /// passed after about 3.3 s.
    /// </summary>
    public float Speed = 0.3f;

    public float groundCheckDis = 0.2f;

    public LayerMask groundLayer;

    public GameObject LandSound;

    public AudioSource Falling;
    public AudioSource LandTiny;

    public bool CanFallSound;

    public bool isFalling;
    public bool isLanding;

    public bool Fell;

    public bool Damaged;
    public bool DeathFall;

    public float fallDuration;

    /// <summary>
    /// DurateCan grows 4 per second airborne and resets on the ground. It raises the falling sound
    /// once past 0.5, which is after 0.125 s off the ground.
    /// </summary>
    public float DurateCan;

    public Transform Cam;

    public bool CanCamSmooth;
    public Transform CamPivot;

    public GameObject BloodSplashHead;

    void Update()
    {
        if (ch == null || FPS == null)
        {
            return;
        }
        
        if (DurateCan > 0.5f && Falling != null)
        {
            Falling.volume = 0.25f;
        }

        bool landed = false;

        if (!ch.isGrounded && !FPS.InElev)
        {
            // No fall time builds up while a landing is in progress, so the recovery window can't
            // start a new fall.
            if (!isLanding)
            {
                isFalling = true;
                CanFallSound = true;
                fallDuration += Time.deltaTime * Speed;
                DurateCan += Time.deltaTime * 4;

                // A very long fall is resolved in the air. Damaged stops it from triggering again
                // until WaitForAnimationEnd clears it.
                if (fallDuration > FallMega && !DeathFall && !Damaged)
                {
                    Damaged = true;
                    HandleLanding();
                    landed = true;
                }
            }
        }
        else
        {
            DurateCan = 0;

            if (fallDuration > FallMega)
            {
                // Death needs DeathFall set and Fell unset. fallDuration is zeroed so this runs
                // only once.
                if (!Fell && DeathFall)
                {
                    ResetFallSound();
                    fallDuration = 0;
                    if (PlayerStatus != null)
                    {
                        PlayerStatus.NormalDeath();
                        PlayerStatus.DamageFeet();
                    }
                }
            }
            else if (fallDuration > FallDurationHold)
            {
                if (!Damaged)
                {
                    Damaged = true;
                    HandleLanding();
                    landed = true;
                }
            }
            else
            {
                // A fall between FallChecker and FallDurationHold only stops crouching and plays
                // the small landing sound.
                if (fallDuration > FallChecker)
                {
                    StopCrouching();

                    if (LandTiny != null)
                    {
                        LandTiny.Play();
                    }
                }
                ResetFallSound();
                fallDuration = 0;
            }
        }

        if (landed)
        {
            ResetFallSound();
            DurateCan = 0;
            
            // A missing Diff reads as 1 here, unlike the eyes classes. Only difficulties 4 and 5
            // add CheckItemDropping and the head blood to a bad landing.
            int diff = PlayerPrefs.GetInt("Diff", 1);
            if (diff == 4 || diff == 5)
            {
                if (Ray1 != null)
                {
                    Ray1.CheckItemDropping();
                }

                if (BloodSplashHead != null && CamPivot != null)
                {
                    Instantiate(BloodSplashHead, CamPivot.position, Quaternion.identity);
                }
            }
        }

        // Stop Crouching when Landing
        if (isLanding)
        {
            StopCrouching();
        }
    }

    void CheckForLanding()
    {
        if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, groundCheckDis))
        {
            HandleLanding();
        }
    }

    void HandleLanding()
    {
        isLanding = true;

        if (FPS != null)
        {
            FPS.ReserRotation();
            // Movement stays off until WaitForAnimationEnd turns it back on after the clip's
            // length.
            FPS.isAllowedToMove = false;
            FPS.CanFade = true;
        }

        if (LandSound != null)
        {
            LandSound.SetActive(true);
        }

        ResetFallSound();
        fallDuration = 0;
        CanCamSmooth = true;

        if (playerAnimation != null)
        {
            playerAnimation.Play("playerLandBad");
        }

        // Stop Crouching when landed
        StopCrouching();

        StartCoroutine(WaitForAnimationEnd());
    }

    IEnumerator WaitForAnimationEnd()
    {
        AnimationClip clip = playerAnimation != null ? playerAnimation.GetClip("playerLandBad") : null;
        // With no Animation or clip the wait is zero, so recovery runs on the next frame.
        yield return new WaitForSeconds(clip != null ? clip.length : 0);

        if (LandSound != null)
        {
            LandSound.SetActive(false);
        }

        if (FPS != null)
        {
            FPS.isAllowedToMove = true;
            FPS.ResetRotation();
            FPS.CanFade = false;
        }

        CanCamSmooth = false;
        fallDuration = 0;

        // Wait for the player to move before they can Interact with Items again
        yield return new WaitForSeconds(0.2f);

        // Stops the player from holding "E" to skip cutscenes
        if (Ray1 != null)
        {
            Ray1.buttonClicked = false;
            Ray1.buttonClicked2 = false;
        }

        if (Ray2 != null)
        {
            Ray2.buttonClicked = false;
        }

        // isLanding and Damaged clear only after the extra 0.2 s, so no new fall registers before
        // then.
        isLanding = false;
        Damaged = false;
    }

    /// <summary>
    /// Resets landing state at once. Unlike WaitForAnimationEnd, it doesn't re-enable FPS movement
    /// or clear the ray buttons, and it doesn't stop a running WaitForAnimationEnd.
    /// </summary>
    public void TestStop()
    {
        if (LandSound != null)
        {
            LandSound.SetActive(false);
        }

        CanCamSmooth = false;

        if (FPS != null)
        {
            FPS.ResetRotation();
            FPS.CanFade = false;
        }

        fallDuration = 0;
        isLanding = false;
        Damaged = false;
    }

    void StopCrouching()
    {
        // CrouchHolder is looked up on this object on each call. Nothing happens if it is absent
        // or the player isn't crouching.
        CrouchHolder Crouch = GetComponent<CrouchHolder>();
        if (Crouch != null && Crouch.isCrouching)
        {
            Crouch.StopCrouch();
        }
    }

    /// <summary>
    /// The falling source is silenced by volume rather than stopped. Update raises it again once
    /// DurateCan passes 0.5.
    /// </summary>
    void ResetFallSound()
    {
        CanFallSound = false;
        isFalling = false;
        if (Falling != null)
        {
            Falling.volume = 0f;
        }
    }
}
