/*
 * Lets the player hide in one of three beds with the R key. Near the bed, and not jumpscared or
 * killed, the button shows when CrouchHolder.Starter is set and Slendrina has not noticed the
 * player. R swaps the player for the inside camera and sets the matching PlayerStatus flag, and a
 * second press reverses this. TimerAgain restarts at each switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class BedHide : MonoBehaviour
{
    public PlayerStatus PlayerStatus;
    public float Bed = 1;
    public bool InBed;
    public bool NearBed;
    public Image ButtonSprite;
    public Sprite InSprite;
    public Sprite OutSprite;
    public AudioSource Audio;
    public AudioClip GetIn;
    public AudioClip GetOut;
    public Transform PlayerNewPos;
    public GameObject Player;
    public GameObject OriginalCam;
    public GameObject CamInside;
    public GameObject CamHand;
    public float TimerAgain;
    public float MaxAgain = 2;
    public FollowHand Handheld;
    public Canvas Canvas;
    public PickRay RayP;
    public PlayerStatus StatusPL;
    public Eyes_Granny GrannyEye;
    public Eyes_Grandpa GrandpaEye;
    public AI_Slendrina AISlendrina;

    void SetInBed(bool value)
    {
        // Bed chooses which of the three PlayerStatus flags to set; any other value sets none.
        if (Bed == 1)
        {
            PlayerStatus.InBed1 = value;
        }
        else if (Bed == 2)
        {
            PlayerStatus.InBed2 = value;
        }
        else if (Bed == 3)
        {
            PlayerStatus.InBed3 = value;
        }
    }

    void Update()
    {
        // NearBed is reassigned from HideSpot.StillNear each frame, alongside the trigger
        // callbacks below.
        NearBed = HideSpot.StillNear(this, Player, NearBed, InBed);

        // The button image stays hidden until MaxAgain seconds (2 by default) after a switch, but
        // R already works after 0.9 seconds.
        if (TimerAgain < MaxAgain)
        {
            TimerAgain += Time.deltaTime;
            ButtonSprite.enabled = false;
        }
        else
        {
            ButtonSprite.enabled = true;
        }
        ButtonSprite.sprite = InBed ? OutSprite : InSprite;
        
        if (NearBed == true && StatusPL.IsJumpscared == false && StatusPL.Killed == false)
        {
            // While this holds, the button is hidden and no input is read this frame.
            if(!Player.GetComponent<CrouchHolder>().Starter || AISlendrina.PlayerCaughtAttention)
            {
                ButtonSprite.gameObject.SetActive(false);
                return;
            }
            ButtonSprite.gameObject.SetActive(true);
            if (Input.GetKeyUp(KeyCode.R) && TimerAgain > 0.9f && !Paused.IsPaused)
            {
                if (InBed == false)
                {
                    HideSpot.Enter(GrannyEye, GrandpaEye);
                    RayP.T_HighlightItem.SetActive(false);
                    // The player is deactivated first; the move, bed flag and camera swap need its
                    // MobileFPS.
                    Player.SetActive(false);
                    MobileFPS mobile = Player ? Player.GetComponent<MobileFPS>() : null;
                    if (mobile)
                    {
                        mobile.ResetRotation();
                        Player.transform.position = PlayerNewPos.position;
                        Player.transform.rotation = PlayerNewPos.rotation;
                        SetInBed(true);
                        Canvas.enabled = false;
                        TimerAgain = 0;
                        Handheld.Head = CamHand;
                        CamInside.SetActive(true);
                        InBed = true;
                        Audio.PlayOneShot(GetIn);
                    }
                }
                else
                {
                    // The player and hand camera come back first; the rest, including clearing
                    // both grandparents' PlayerSpotted, needs a CrouchHolder.
                    Player.SetActive(true);
                    Handheld.Head = OriginalCam;
                    TimerAgain = 0;
                    SetInBed(false);
                    Canvas.enabled = true;
                    CrouchHolder crouchHolder = Player ? Player.GetComponent<CrouchHolder>() : null;
                    if (crouchHolder)
                    {
                        crouchHolder.StopCrouch();
                        CamInside.SetActive(false);
                        InBed = false;
                        Audio.PlayOneShot(GetOut);
                        GrannyEye.PlayerSpotted = false;
                        GrandpaEye.PlayerSpotted = false;
                    }
                }
            }
        }
        else
        {
            ButtonSprite.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Restores the hand camera, cooldown and canvas without touching InBed, the player object or
    /// the bed flag.
    /// </summary>
    public void DisableDeath()
    {
        Handheld.Head = OriginalCam;
        TimerAgain = 0;
        Canvas.enabled = true;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            NearBed = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            NearBed = false;
        }
    }
}
