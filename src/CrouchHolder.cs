/*
 * Toggles a first-person crouch by playing a crouch or stand clip on an Animation component, and
 * reports the state to the movement and footstep scripts. Starter works as a lock: StartCrouch and
 * BeginStanding clear it, and the Crouch and Stand coroutines set it again after the clip's
 * length, so a key press during an animation does nothing. Standing needs room above; this is
 * checked by a capsule test, or under the GlitchesAndShit preference by the sphere casts Update
 * runs each frame. A downward ray also picks the footstep surface from the floor's tag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class CrouchHolder : MonoBehaviour
{
    public CharacterController controller; // Assign this in the Inspector
    public MobileFPS FPS2;
    public FallingHolder HolderF;
    public FootStep StepsHold;
    public KeyCode CrouchKey;
    public Transform checkGround;
    public Animation Cam;
    public Animation Anim; // Animation component
    public AnimationClip ResetAnimation;
    public AudioClip C, S;
    public AudioSource Hold;
    public bool On1, On2;
    public bool isCrouching = false;
    public bool IsCrouched;
    public bool Starter = true;
    public bool Disabled;
    public Transform UpCheck;
    public float RadiusSphere = .5f;
    public float RadiusSphere2 = .5f;
    public float RadiusSphere3 = 2f;
    public bool IsBelow;
    public LayerMask MasksCrouch;
    public Vector3 originalCenter;
    public float originalHeight;
    public Vector3 originalPosition;
    void Start()
    {
        
        // If not assigned, try to get the component automatically
        if (controller == null)
        {
            controller = GetComponent<CharacterController>();
        }

        // Ensure the controller is valid
        if (controller != null)
        {
            // Store original player size
            originalCenter = controller.center;
            // The height is kept because CanStandUp tests for space at the full standing height,
            // whatever the controller's height is while crouched.
            originalHeight = controller.height;
        }

        // If GlitchesAndShit is enabled, override the crouch stand clip
        if (PlayerPrefs.GetInt("GlitchesAndShit", 0) == 1 && Anim != null && ResetAnimation != null)
        {
            // Animation is a component, not an Animator – use native Animation API
            Anim.RemoveClip("PlayerReserSig");     // clear old stand clip
            // The replacement uses the same name as the normal stand clip, so BeginStanding, Stand
            // and ClipLength all pick it up without other changes.
            Anim.AddClip(ResetAnimation, "PlayerReserSig");
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(CrouchKey))
        {
            // ignore the key while falling or landing
            if (HolderF == null || (!HolderF.isLanding && !HolderF.isFalling))
            {
                if (!Disabled && !Paused.IsPaused)
                {
                    // Both branches require Starter, so key presses during either animation are
                    // dropped.
                    if (!IsCrouched && Starter)
                    {
                        StartCrouch();
                        IsCrouched = true;
                    }
                    else if (IsCrouched && Starter)
                    {
                        // skip CanStandUp check when glitch is on
                        bool canStand = (PlayerPrefs.GetInt("GlitchesAndShit", 0) == 0)
                                        ? CanStandUp()
                                        : !IsBelow;
                        // If standing is blocked, the press is dropped and the player stays
                        // crouched; no retry is queued.
                        if (canStand) StopCrouch();
                    }
                }
            }
        }
        // This runs after the key check, so the glitch branch above reads IsBelow from the
        // previous frame.
        CheckForObstaclesAbove();

        RaycastHit hit;
        // The ray reaches 1 unit; with no hit, or a floor without one of these tags, the footstep
        // flags keep their last values.
        if (checkGround != null && Physics.Raycast(checkGround.position, Vector3.down, out hit, 1f))
        {
            if (hit.collider.CompareTag("grus"))     WhichFloor(true,  false, false);
            else if (hit.collider.CompareTag("golv")) WhichFloor(false, true,  false);
            else if (hit.collider.CompareTag("water")) WhichFloor(false, false, true);
        }
    }

    public bool CanStandUp()
    {
        // With no controller, the player is treated as blocked and stays crouched.
        if (controller == null) return false;
        float r = controller.radius;
        Vector3 center = transform.position + controller.center;
        // Overlap-test the top half of the stand-up capsule
        return !Physics.CheckCapsule(
                center + Vector3.up * r,
                center + Vector3.up * (originalHeight - r),
                r,
                MasksCrouch,                     // layer mask for “Environment/Obstacles”
                QueryTriggerInteraction.Ignore);
    }
    public void CheckForObstaclesAbove()
    {
        // Simple sphere casts from the top of the player to check for obstacles above
        if (UpCheck == null) return;
         RaycastHit hit;
     // The single bar runs both casts even when the first one hits. The second cast uses 1.5 times
     // its radius, which is 0.75 at the default 0.5. No layer mask is passed, so every layer
     // counts.
     IsBelow = Physics.SphereCast(UpCheck.position, RadiusSphere, Vector3.up, out hit, 1f)
           | Physics.SphereCast(UpCheck.position, RadiusSphere2 * 1.5f, Vector3.up, out hit, 1f);
    }
    public void WhichFloor(bool outside, bool house, bool water)
    {
        if (StepsHold != null)
        {
            StepsHold.Outside = outside;
            StepsHold.House = house;
            StepsHold.Water = water;
        }
    }
    public void StartCrouch()
    {
        if (!Starter) return;
        Starter = false;

        if (Hold != null && C != null) Hold.PlayOneShot(C);

        isCrouching = true;

        if (Anim != null) Anim.Play("PlayerHukarSig");

        // Crouch frees the lock after the crouch clip's length has passed.
        StartCoroutine(Crouch());
        if (FPS2 != null)
        {
            FPS2.IsCrouched = true;
        }

    }

    public void StopCrouch()
    {
        if (!Starter) return;        // still animating up/down? ignore the click
        BeginStanding(1f);           // normal stand-up
    }

    public void CrouchStopJumpscare()
    {
        // Skips StopCrouch's Starter check, so this stands the player up even during an animation,
        // with the stand clip at 1.5 speed.
        BeginStanding(1.5f);
    }
    private void BeginStanding(float speed)
    {
        IsCrouched = false;
        Starter    = false;
        On2        = true;
        isCrouching = false;

        if (Hold != null && S != null) Hold.PlayOneShot(S);

        if (Anim != null)
        {
            // The speed is set on every call, so a 1.5 from a jumpscare doesn't carry over into a
            // normal stand.
            var state = Anim["PlayerReserSig"];
            if (state != null) state.speed = speed;
            Anim.Play("PlayerReserSig");
        }

        StartCoroutine(Stand());
        if (FPS2 != null)
        {
            FPS2.IsCrouched = false;
        }
    }
    IEnumerator Crouch()
    {
        yield return new WaitForSeconds(ClipLength("PlayerHukarSig"));
        Starter = true;
    }

    IEnumerator Stand()
    {
        // Waits the clip's own length, which is not scaled by the state speed set in
        // BeginStanding.
        yield return new WaitForSeconds(ClipLength("PlayerReserSig"));
        Starter = true;
    }

    void OnDisable()
    {
        if (!Starter)                     // still animating up/down? stop it!
        {
            // Stopping Crouch or Stand here keeps them from freeing the lock later, so the lock is
            // freed on the next line instead.
            StopAllCoroutines();
            Starter = true;               // reset so the next crouch works
        }
    }

    float ClipLength(string name)
    {
        AnimationClip clip = Anim != null ? Anim.GetClip(name) : null;
        // A missing clip or Animation gives a length of 0, so the lock frees almost at once.
        return clip != null ? clip.length : 0f;
    }
}
