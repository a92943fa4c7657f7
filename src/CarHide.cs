using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hiding spot in the garage car. Near the car the hide key (R, on release) puts the player in:
/// the player is hidden and moved to PlayerNewPos, the car camera (Escapes.CamPlayerCar) shows and
/// PlayerStatus.InCar is set. The key again lets the player out, and so does an enemy that finds
/// the player while the car stands (GetOutM). CarShit is the car itself; once it drives off, the
/// player can no longer get out and the enemies can no longer pull the player out.
/// </summary>
public class CarHide : MonoBehaviour
{
    public PlayerStatus PlayerStatus;
    public CarEscape CarShit;
    public Escapes Escapes;
    public bool NearCar;
    public Image ButtonSprite;
    public Sprite InSprite;
    public Sprite OutSprite;
    public AudioSource Audio;
    public AudioClip GetIn;
    public AudioClip GetOut;
    public Transform PlayerNewPos;
    public GameObject Player;
    public GameObject OriginalCam;
    public GameObject CamHand;
    public float TimerAgain;
    public float MaxAgain = 2f;
    public FollowHand Handheld;
    public Canvas Canvas;
    public PickRay RayP;
    public Eyes_Granny GrannyEye;
    public Eyes_Grandpa GrandpaEye;
    public AI_Slendrina AISlendrina;

    private void Update()
    {
        NearCar = HideSpot.StillNear(this, Player, NearCar, PlayerStatus.InCar);
        // TimerAgain is a cooldown after getting in or out, as in the bed and the coffin. The button
        // stays hidden until it reaches MaxAgain, while the key works after 0.9 s.
        if (TimerAgain < MaxAgain)
        {
            TimerAgain += Time.deltaTime;
            ButtonSprite.enabled = false;
        }
        else
        {
            ButtonSprite.enabled = true;
        }
        ButtonSprite.sprite = PlayerStatus.InCar ? OutSprite : InSprite;

        // Sitting in the car counts as near, whatever the trigger last reported for the hidden
        // player.
        if ((NearCar || PlayerStatus.InCar) && !CarShit.CarMoving && !PlayerStatus.IsJumpscared
            && !PlayerStatus.Killed && Player.GetComponent<CrouchHolder>().Starter
            && !AISlendrina.PlayerCaughtAttention)
        {
            ButtonSprite.gameObject.SetActive(true);
            if (Input.GetKeyUp(KeyCode.R) && TimerAgain > 0.9f && !Paused.IsPaused)
            {
                if (PlayerStatus.InCar) GetOutM();
                else
                {
                    HideSpot.Enter(GrannyEye, GrandpaEye);
                    RayP.T_HighlightItem.SetActive(false);
                    // The player is moved while inactive, so it reappears at PlayerNewPos on exit.
                    Player.SetActive(false);
                    Player.GetComponent<MobileFPS>().ResetRotation();
                    Player.transform.position = PlayerNewPos.position;
                    Player.transform.rotation = PlayerNewPos.rotation;
                    PlayerStatus.InCar = true;
                    Canvas.enabled = false;
                    TimerAgain = 0f;
                    Handheld.Head = CamHand;
                    Escapes.CamPlayerCar.SetActive(true);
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
    /// Lets the player out of the car. Public so the enemies can pull the player out.
    /// </summary>
    public void GetOutM()
    {
        Player.SetActive(true);
        Handheld.Head = OriginalCam;
        TimerAgain = 0f;
        PlayerStatus.InCar = false;
        Canvas.enabled = true;
        Player.GetComponent<CrouchHolder>().StopCrouch();
        Escapes.CamPlayerCar.SetActive(false);
        Audio.PlayOneShot(GetOut);
        // Both enemies' spotted flags are cleared on exit.
        GrannyEye.PlayerSpotted = false;
        GrandpaEye.PlayerSpotted = false;
    }

    /// <summary>
    /// The trigger sets NearCar, and Update passes it through HideSpot.StillNear each frame.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
            NearCar = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
            NearCar = false;
    }
}
