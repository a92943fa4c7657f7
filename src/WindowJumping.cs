using System.Collections;
using UnityEngine;
using HighlightPlus;

/// <summary>
/// Moves the player through a window from inside its trigger. IsJumping picks FrontAreaPos,
/// otherwise BackAreaPos; it is not shown in the Inspector. DoorRay jumps the player through the
/// window: JumpOutside lands at FrontAreaPos, JumpInside at BackAreaPos, and IsJumping is set
/// for the JumpTime the jump takes.
/// </summary>
public class WindowJumping : MonoBehaviour
{
    #region Variables
    public GameObject PlayerVisible;
    public Transform Player;
    public HighlightEffect WindowOutline;
    public GameObject OpenInteractionButtonUI;
    public GameObject SmallOpenInteractionButtonUI;
    [HideInInspector]
    public bool IsJumping;
    public AudioClip JumpThroughSound;
    public Transform FrontAreaPos;
    public Transform BackAreaPos;
    public GameObject WindowPane;
    public GameObject PlayerSpot;
    public GameObject CrouchCan;
    public GameObject CrouchCam;
    public GameObject MainCam;
    public GameObject CanvasUI;
    [SerializeField] private KeyCode windowInteractKey = KeyCode.Q;
    /// <summary>
    /// True while the player is outside. BGManager writes it from the area the player is in, and
    /// each jump sets it where it lands.
    /// </summary>
    [HideInInspector]
    public bool WentOutside;
    public float JumpTime = 1f;
    bool PlayerInTrigger;
    #endregion

    #region Jumping
    /// <summary>
    /// From outside back into the house, landing at BackAreaPos.
    /// </summary>
    public void JumpInside()
    {
        StartCoroutine(Jump(BackAreaPos, false));
    }

    /// <summary>
    /// From the house out through the window, landing at FrontAreaPos.
    /// </summary>
    public void JumpOutside()
    {
        StartCoroutine(Jump(FrontAreaPos, true));
    }

    /// <summary>
    /// The player lands once JumpTime has passed. Until then IsJumping holds, so the enemies do not
    /// catch the player and the rays offer nothing to use.
    /// </summary>
    IEnumerator Jump(Transform landing, bool outside)
    {
        IsJumping = true;
        if (JumpThroughSound) AudioSource.PlayClipAtPoint(JumpThroughSound, Player.position);
        yield return new WaitForSeconds(JumpTime);
        Player.position = landing.position;
        WentOutside = outside;
        IsJumping = false;
    }
    #endregion

    #region Triggers
    /// <summary>
    /// The key is read each frame while the player is inside the trigger. Nothing happens while
    /// paused.
    /// </summary>
    void Update()
    {
        if (!Paused.IsPaused && PlayerInTrigger)
        {
            if (Input.GetKeyDown(windowInteractKey) && IsJumping)
            {
                if (WindowOutline != null)
                {
                    // Only the front-bound move clears the window outline.
                    WindowOutline.outline = 0f;
                    WindowOutline.glow = 0f;
                }


                if (FrontAreaPos != null)
                {
                    Player.position = FrontAreaPos.position;
                }
            }
            else if (Input.GetKeyDown(windowInteractKey) && !IsJumping)
            {
                if (BackAreaPos != null)
                {
                    Player.position = BackAreaPos.position;
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player")) PlayerInTrigger = true;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player")) PlayerInTrigger = false;
    }
    #endregion
}
