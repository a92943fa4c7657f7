using UnityEngine;
using HighlightPlus;

/// <summary>
/// Moves the player through a window from inside its trigger. IsJumping picks FrontAreaPos,
/// otherwise BackAreaPos; it is not shown in the Inspector.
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
    #endregion

    #region Triggers
    /// <summary>
    /// Runs every physics step for each collider staying inside, so the key check repeats per
    /// collider. Nothing happens while paused.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (!Paused.IsPaused)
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
                    Player.position = new Vector3(FrontAreaPos.position.x, FrontAreaPos.position.y, FrontAreaPos.position.z);
                }
            }
            else if (Input.GetKeyDown(windowInteractKey) && !IsJumping)
            {
                if (BackAreaPos != null)
                {
                    Player.position = new Vector3(BackAreaPos.position.x, BackAreaPos.position.y, BackAreaPos.position.z);
                }
            }
        }
    }
    #endregion
}
