/*
 * Lets the player hide in a coffin by pressing R when near it, and Coffin selects which of two
 * coffins this is. Each Update swings the lid angle and shows the prompt after a cooldown. On
 * entry it deactivates the player, moves it to PlayerNewPos, hides the canvas and switches to the
 * inside camera. GetOutM undoes those steps and clears the watchers' spotted flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoffinHide : MonoBehaviour
{
    public PlayerStatus PlayerStatus;
    public float Coffin = 1f;
    public bool InCoffin;
    public bool NearCoffin;
    public Image ButtonSprite;
    public Sprite InSprite;
    public Sprite OutSprite;
    public GameObject CoffinDoor;
    public float MaxDown = 176.7f;
    public float MaxUp = -75.669f;
    public float YValue = 180.0f;
    public float ZValue = -90.0f;
    public float ValueCoffinCurrent = -75.669f;
    public float SpeedCoffinChange = 45.0f;
    public AudioSource Audio;
    public AudioClip GetIn;
    public AudioClip GetOut;
    public Transform PlayerNewPos;
    public GameObject Player;
    public GameObject OriginalCam;
    public GameObject CamInside;
    public GameObject CamHand;
    public float TimerAgain;
    public float MaxAgain = 2f;
    public FollowHand Handheld;
    public Canvas Canvas;
    public PickRay RayP;
    public PlayerStatus StatusPL;
    public Eyes_Granny GrannyEye;
    public Eyes_Grandpa GrandpaEye;
    public AI_Slendrina AISlendrina;

    /// <summary>
    /// Only Coffin values 1 and 2 map to a PlayerStatus flag; any other value leaves both flags
    /// untouched.
    /// </summary>
    private void SetInCoffin(bool value)
    {
        if (Coffin == 1f)
        {
            PlayerStatus.InCoffinBackyard = value;
        }
        else if (Coffin == 2f)
        {
            PlayerStatus.InCoffinAttic = value;
        }
    }

    private void Update()
    {
        NearCoffin = HideSpot.StillNear(this, Player, NearCoffin, InCoffin);
        // Entry and exit reset TimerAgain to 0, so the button image stays hidden until the timer
        // climbs back to MaxAgain, 2 seconds by default.
        if (TimerAgain < MaxAgain)
        {
            TimerAgain += Time.deltaTime;
            ButtonSprite.enabled = false;
        }
        else
        {
            ButtonSprite.enabled = true;
        }

        CoffinDoor.transform.localEulerAngles =
            new Vector3(ValueCoffinCurrent, YValue, ZValue);

        bool timeNormal = Time.timeScale != 15f;

        // Coffin 1 raises the angle past MaxUp when the player is out and lowers it to MaxDown
        // when in, and coffin 2 moves the opposite ways. Each step is deltaTime times
        // SpeedCoffinChange, 45 degrees per second by default, so a limit can be overshot by one
        // step.
        if (Coffin == 1f)
        {
            ButtonSprite.sprite = InCoffin ? OutSprite : InSprite;

            if (!InCoffin)
            {
                if (ValueCoffinCurrent <= MaxUp && timeNormal)
                    ValueCoffinCurrent += Time.deltaTime * SpeedCoffinChange;
            }
            else
            {
                if (ValueCoffinCurrent > MaxDown && timeNormal)
                    ValueCoffinCurrent -= Time.deltaTime * SpeedCoffinChange;
            }
        }
        else if (Coffin == 2f)
        {
            ButtonSprite.sprite = InCoffin ? OutSprite : InSprite;

            if (!InCoffin)
            {
                if (ValueCoffinCurrent > MaxUp && timeNormal)
                    ValueCoffinCurrent -= Time.deltaTime * SpeedCoffinChange;
            }
            else
            {
                if (ValueCoffinCurrent <= MaxDown && timeNormal)
                    ValueCoffinCurrent += Time.deltaTime * SpeedCoffinChange;
            }
        }

        // The prompt appears only if the player is near, not jumpscared or killed,
        // CrouchHolder.Starter is set and the Slendrina AI has not caught the player's attention.
        if (NearCoffin && !StatusPL.IsJumpscared && !StatusPL.Killed
            && Player.GetComponent<CrouchHolder>().Starter && !AISlendrina.PlayerCaughtAttention)
        {
            ButtonSprite.gameObject.SetActive(true);

            // Acts on key release once TimerAgain exceeds 0.9 seconds and the game is not paused.
            if (Input.GetKeyUp(KeyCode.R) && TimerAgain > 0.9f && !Paused.IsPaused)
            {
                if (InCoffin) GetOutM();
                else
                {
                    HideSpot.Enter(GrannyEye, GrandpaEye);
                    RayP.T_HighlightItem.SetActive(false);

                    // The player is deactivated before the MobileFPS check, so without that
                    // component entry stops with the player left inactive.
                    Player.SetActive(false);
                    var mobile = Player ? Player.GetComponent<MobileFPS>() : null;
                    if (!mobile) return;

                    mobile.ResetRotation();

                    Player.transform.position = PlayerNewPos.position;
                    Player.transform.rotation = PlayerNewPos.rotation;

                    SetInCoffin(true);
                    Canvas.enabled = false;

                    TimerAgain = 0f;
                    Handheld.Head = CamHand;

                    CamInside.SetActive(true);
                    InCoffin = true;

                    Audio.PlayOneShot(GetIn);
                }
            }
        }
        else
        {
            ButtonSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the first steps run when the player lacks a CrouchHolder, which leaves the inside
    /// camera on and InCoffin set.
    /// </summary>
    public void GetOutM()
    {
        GrannyEye.PlayerSpotted = false;
        Player.SetActive(true);
        Handheld.Head = OriginalCam;
        TimerAgain = 0f;

        SetInCoffin(false);
        Canvas.enabled = true;

        var crouch = Player ? Player.GetComponent<CrouchHolder>() : null;
        if (!crouch) return;

        crouch.StopCrouch();
        CamInside.SetActive(false);
        InCoffin = false;
        Audio.PlayOneShot(GetOut);

        GrannyEye.PlayerSpotted = false;
        GrandpaEye.PlayerSpotted = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
            NearCoffin = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
            NearCoffin = false;
    }
}
