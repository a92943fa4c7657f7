/*
 * Each frame casts a ray forward against layers LS and, on a bear trap holding the player or a
 * web, shows the TrapRemoval prompt so the player can free themselves by holding a key. For a bear
 * trap, ValueClock fills from 0 toward 1 while the key is held, and reaching 1 destroys the trap
 * and restores movement. With no valid target, or during a pause, fall or jumpscare, ValueClock
 * goes back to 0 and the prompt hides.
 */
using UnityEngine;
using UnityEngine.UI;
public class RayRemoveTraps : MonoBehaviour
{
    public float RaycastDis = 5; 
    public GameObject TrapRemoval;
    public AudioClip KillTrap; 
    public AudioClip KillTrapNM; 
    public bool Trapped;
    public float ValueClock, SpeedRev = 0.2f;
    public Image FillBar; 
    public ScreenEffects ScreenEffects;
    public GameObject Player; 
    public PlayerStatus PlayerStatus;
    public LayerMask LS;
    public KeyCode KeyInteract; 

    void Update()
    {
        // FillBar shows last frame's ValueClock, because the value is only updated further down,
        // after this assignment.
        FillBar.fillAmount = ValueClock;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out RaycastHit Hit, RaycastDis, LS))
        {

            // Removal is blocked while the game is paused, while the player's FallingHolder
            // reports a fall, or during a jumpscare.
            if (Paused.IsPaused == false && Player.GetComponent<FallingHolder>().isFalling != true && this.PlayerStatus.IsJumpscared != true)
            {
                if (Hit.collider.CompareTag("BearTrapActivated"))
                {
                    BearTrapLogic trap = Hit.collider.GetComponent<BearTrapLogic>();

                    // Trapped must also be true; it is set false once this trap is removed, so the
                    // prompt does not come back for it.
                    if (trap.TrappedPlayer && trap.ItemCaughtIt != true && Trapped == true)
                    {
                        TrapRemoval.SetActive(true);
                        if (Input.GetKey(KeyInteract))
                        {
                            // Example: with removeSpeed 0.5, holding the key fills the bar in
                            // about 2 seconds; letting go resets progress to 0 in the else branch.
                            ValueClock += Time.deltaTime * trap.removeSpeed;

                            if (ValueClock >= 1)
                            {

                                // The Textures preference picks the clip: KillTrapNM when it
                                // equals 1, KillTrap for any other value.
                                if (PlayerPrefs.GetInt("Textures") == 1)
                                {
                                    AudioSource.PlayClipAtPoint(KillTrapNM, Hit.collider.transform.position);
                                }
                                if (PlayerPrefs.GetInt("Textures") != 1)
                                {
                                    AudioSource.PlayClipAtPoint(KillTrap, Hit.collider.transform.position);
                                }
                                Trapped = false;
                                Destroy(Hit.collider.gameObject);
                                ScreenEffects.Hurt = false;
                                // Movement is only re-enabled when Player is set and has a
                                // MobileFPS component.
                                MobileFPS mobileFPS = Player ? Player.GetComponent<MobileFPS>() : null;
                                if (mobileFPS) mobileFPS.AbleToMove = true;
                            }
                        }
                        else
                        {
                            ValueClock = 0; 
                        }
                    }
                    else
                    {
                        ValueClock = 0; 
                        TrapRemoval.SetActive(false);
                    }
                }
                else if (Hit.collider.name == "WebTrap")
                {
                    WebLogic web = Hit.collider.GetComponent<WebLogic>(); 
                    // The web prompt shows only while the web's Anim is not playing; holding F
                    // calls RemoveAttempt once per frame.
                    if(!web.Anim.isPlaying)
                    {
                        TrapRemoval.SetActive(true);
                        if (Input.GetKey(KeyCode.F))
                        {
                           
                            if (web)
                            {
                                web.RemoveAttempt(); 
                            }
                        }
                        else
                        {
                            ValueClock = 0; 
                        }
                      
                    }
                    else
                    {
                        ValueClock = 0; 
                        TrapRemoval.SetActive(false);
                    }
                }
                else
                {
                    ValueClock = 0; 
                    TrapRemoval.SetActive(false);
                }

            }
            else
            {
                ValueClock = 0; 
                TrapRemoval.SetActive(false); 
            }


        }
        else
        {
            ValueClock = 0; 
            TrapRemoval.SetActive(false);
        }

    }
}
