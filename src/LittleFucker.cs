/*
 * Drives a small NavMesh enemy through wandering, spotting the player, chasing, a timed bite
 * attack and a knockout recovery. Each frame Update activates the enemy once Present is gone,
 * turns any pending newAnimation into an Animator trigger, and then picks wander, detection or
 * chase from the Interested and Chasing flags. Coroutines own the timed phases and set Attacking
 * and Hurt, which make Update return before its movement logic. OnAnimatorIK reads the same flags
 * to blend the head toward the player.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LittleFucker : MonoBehaviour
{
    //Components
    [SerializeField] public NavMeshAgent Agent;
    [SerializeField] public AudioSource Sounds;
    [SerializeField] public AudioClip Laughter;
    [SerializeField] public AudioClip Aggro;
    [SerializeField] public AudioClip Smack;
    [SerializeField] public PickRay PickRaycastScript;
    [SerializeField] public Transform Player;
    //End Components

    //Variables
    public float WalkSpeed = 2.5F;
    public float RunSpeed = 4.5F;
    public Vector3 DestinationTarget;
    public bool WanderingPathCheck = false;
    public float IdleTimer = 0.0F;
    public float IdleMax = 5.0F;
    public bool Attacking = false;
    public Animator Anim;
    public AudioSource FootStepAudio;
    public AudioClip[] Steps;
    public float DetectionRange = 12.0F;
    public float DetectionRangeNear = 2.0F;
    public bool Interested = true;
    public bool Chasing = false;
    public LayerMask Layers;
    public Transform PlayerHead;
    public Transform RaycastH;
    public Animation AnimCam;
    public GameObject NoiseObjGrandpa;
    public GameObject NoiseObjGranny;
    public GameObject CollisionTrapObject;
    public bool Active = false;
    public bool Hurt = false;

    //BooBoo Setup
    public bool Unwrapped = false;
    public GameObject Present;
    public float TOffset = -1.6F;
    public float TOffsetBack;

    public float ToffsetChangeTimer = 0.5F;
    public float ToffsetChangeTimerBack = 0.5F;
    public float CrossFadeSpeed = 3.5F;
    public string currentAnimation = "";
    public string newAnimation = "";
    public bool NormalLogicStatus = true;

    //Attacking LookAt Behavior
    public bool StareAtPlayer = false;
    public float StareWeight = 0.4F;
    public Transform HeadBone;

    public Vector3 SLP;
    public float LookSpeed = 6F;
    public float WeightTransition = 0;
    public bool CanLook = false;
    public float SmW = 0.0F;
    public AnimationClip FallDownClip;

    /// <summary>
    /// Speed is applied on every call, but the crossfade happens only when the logical name
    /// changes, so calling this each chase frame with "Wander" fades to "Run" once instead of
    /// restarting the fade.
    /// </summary>
    void SetAnimation(string name, string crossFade, float speed)
    {
        Anim.speed = speed;
        if (newAnimation != name)
        {
            Anim.CrossFade(crossFade, CrossFadeSpeed);
            newAnimation = name;
        }
    }

    private void Update()
    {
        // The enemy stays dormant until the Present object is destroyed; Unwrapped makes this
        // activation run once.
        if (Unwrapped == false && Present == null)
        {
            Unwrapped = true;
            Active = true;
            WanderingPathCheck = false;
            Anim.enabled = true;
        }

        if (NormalLogicStatus == true)
        {
            // newAnimation is only a request, turned into a trigger here when it changes; the
            // previous trigger is reset so it cannot fire later. With NormalLogicStatus false this
            // step is skipped and the direct CrossFade calls elsewhere drive the Animator.
            if (newAnimation != "" && newAnimation != currentAnimation)
            {
                Anim.ResetTrigger(currentAnimation);
                Anim.SetTrigger(newAnimation);
                currentAnimation = newAnimation;
            }
        }

        // This runs before the early return below, so the enemy can still turn during an attack,
        // but only while CanLook is set, which covers the first 0.15 s of the bite, and only when
        // standing still within 3.5 units.
        if (Vector3.Distance(transform.position,Player.position)<=3.5F&&Attacking==true&&Agent.velocity==Vector3.zero&&CanLook==true)
        {
            FacePlayer();
        }
        // Inactive, knocked-out or attacking enemies skip all detection, chasing and wandering.
        if ((Active == false) || (Hurt == true) || (Attacking == true)) { return; }

        // Interested is false during the 20-second rest after an attack; in that state the enemy
        // only stares at a player within DetectionRangeNear and never starts a chase.
        if (Interested == false)
        {
            //Will stare until its close enough - works only when 2 mtr from player.
            if (Chasing==false)
            {
                RaycastHit hit1;
                RaycastH.LookAt(PlayerHead);
                Debug.DrawRay(RaycastH.position, RaycastH.forward*DetectionRangeNear, Color.blue);
                // A hit on any non-player collider in Layers counts as blocked line of sight.
                if (Physics.Raycast(RaycastH.position, RaycastH.forward, out hit1, DetectionRangeNear, Layers))
                {
                    if (hit1.collider.gameObject.CompareTag("Player")) //Within range
                    {
                        StareAtPlayer = true;
                    }
                    else
                    {
                        StareAtPlayer = false;
                    }
                }
                else
                {
                    StareAtPlayer = false;
                }
            }
            else
            {
                StareAtPlayer = false;
            }
            

        } else if (Chasing == false) //Basic Detection - being angry at the player
        {
            StareAtPlayer = false;
            RaycastHit hit;
            RaycastH.LookAt(PlayerHead);
            Debug.DrawRay(RaycastH.position, RaycastH.forward*DetectionRange, Color.green);
            // The first sighting starts the chase: run speed, one aggro sound, and Chasing set so
            // this branch does not run again.
            if (Physics.Raycast(RaycastH.position, RaycastH.forward, out hit, DetectionRange, Layers))
            {
                if (hit.collider.gameObject.CompareTag("Player")) //Within range
                {
                    //IF YOU SEE THE PLAYER NEW ENEMY BEHAVIOR
                    Agent.speed = RunSpeed;
                    Agent.SetDestination(Player.position);
                    Anim.speed = 2.1F;
                    newAnimation = "Wander";
                    if (NormalLogicStatus == false)
                    {
                        Anim.CrossFade("Run", CrossFadeSpeed);
                    }
                    Sounds.PlayOneShot(Aggro);
                    Chasing = true;
                }
            }
            
        } else if (Chasing == true)
        {
            StareAtPlayer = false;
        }

        if (Chasing == true)
        {
            WanderingPathCheck = false;
            Agent.speed = RunSpeed;
            Agent.SetDestination(Player.position);
            // Beyond 2.4 units it keeps pursuing, idling and turning toward the player when the
            // agent has stopped moving; within 2.4 units it attacks, and clearing Interested puts
            // it into the stare-only state afterwards.
            if (2.4f < Vector3.Distance(transform.position, Player.position) || Attacking == true)
            {
                if (Agent.velocity == Vector3.zero) { FacePlayer(); SetAnimation("Idle", "Idle1", 1.4f); } else { SetAnimation("Wander", "Run", 2.1f); };
                
            } else
            {
                Sounds.Stop();
                StartCoroutine(AttackSequence());
                Interested = false;
                Chasing = false;
            }
        } else
        {
            WanderLogic();
        }
    }

    /// <summary>
    /// The slerp factor of deltaTime times 15 turns only part of the way each frame, so repeated
    /// calls ease toward the player instead of snapping.
    /// </summary>
    void FacePlayer()
    {
        Vector3 direction = (Player.transform.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 15f);
    }

    /// <summary>
    /// Same activation as the unwrap step in Update, for callers outside this class; it does not
    /// set Unwrapped.
    /// </summary>
    public void InitiateAI()
    {
        Active = true;
        WanderingPathCheck = false;
        Anim.enabled = true;
    }
    public void FootStepPlay()
    {
        // The integer overload of Random.Range excludes its upper bound, so the index runs from 0
        // to Steps.Length - 1.
        FootStepAudio.PlayOneShot(Steps[Random.Range(0, Steps.Length)]);
    }

    public void WanderLogic()
    {
        if (WanderingPathCheck == false) //False Means Idling
        {
            // Up to 25 random points on a ring 5 to 25 units away are snapped to the NavMesh
            // within 3 units, and the first success becomes the target; if all fail,
            // WanderingPathCheck stays false and the search repeats next frame.
            for (int i = 0; i < 25; i++)
            {
                // Normalizing keeps only a direction and radius supplies the distance: direction
                // (0.6, 0.8) with radius 10 samples 6 units along x and 8 along z.
                Vector2 randomCircle = Random.insideUnitCircle.normalized;
                float radius = Random.Range(5f, 25f);
                if (NavMesh.SamplePosition(transform.position + new Vector3(randomCircle.x, 0, randomCircle.y) * radius, out NavMeshHit hit, 3f, -1))
                {
                    DestinationTarget = hit.position;
                    WanderingPathCheck = true;
                    Agent.speed = WalkSpeed;
                    Agent.SetDestination(hit.position);
                    Anim.speed = 1.0F;
                    newAnimation = "Wander";
                    if (NormalLogicStatus == false)
                    {
                        Anim.CrossFade("Run", CrossFadeSpeed);
                    }
                    break;
                } else
                {
                    WanderingPathCheck = false; //we not found shit bruh
                    continue;
                }
            }
        }
        else
        {
            // The pathPending check stops a path still being computed from counting as arrival;
            // arrival means remaining distance within stoppingDistance plus 0.05.
            if (!Agent.pathPending && Agent.stoppingDistance + 0.05F >= Agent.remainingDistance)
            {
                Anim.speed = 1.0F;
                Agent.ResetPath();
                DestinationTarget = transform.position;
                // With triggers the request is harmless to repeat every frame, but with direct
                // crossfades this only fires on the first frame of idling.
                if (NormalLogicStatus == true || newAnimation != "Idle") //Prevents multiple animation calls
                {
                    if (NormalLogicStatus == false)
                    {
                        Anim.CrossFade("Idle1", CrossFadeSpeed);
                    }
                    newAnimation = "Idle";
                }
                // Idle time builds up only after arrival; at IdleMax, 5 s by default, it resets
                // and the next frame picks a new destination.
                IdleTimer = IdleTimer + Time.deltaTime;
                if (IdleTimer >= IdleMax)
                {
                    IdleTimer = 0.0F;
                    WanderingPathCheck = false;
                }
            }
        }
    }
    /// <summary>
    /// The bite runs about 1.05 s: a 0.15 s wind-up with turning allowed, the smack and, at
    /// difficulty 4 or 5, two spawned noise objects, 0.2 s, an item-drop check and a random camera
    /// slap, then 0.7 s before movement resumes.
    /// </summary>
    private IEnumerator AttackSequence()
    {
        Attacking = true;
        Chasing = false;
        Agent.isStopped = true;
        Anim.speed = 1.0F;
        newAnimation = "Attack";
        if (NormalLogicStatus == false)
        {
            Anim.CrossFade("Bite", CrossFadeSpeed);
        }
        
        //Bite Attack
        CanLook = true;
        yield return new WaitForSeconds(0.15f); //short delay for the attack closer
        Sounds.PlayOneShot(Smack);
        CanLook = false;
        if (PlayerPrefs.GetInt("Diff") == 4 || PlayerPrefs.GetInt("Diff") == 5)
        {
            Instantiate(NoiseObjGranny, transform.position, transform.rotation);
            Instantiate(NoiseObjGrandpa, transform.position, transform.rotation);
        }
        yield return new WaitForSeconds(0.2f);

        PickRaycastScript.CheckItemDropping();

        // Random.Range(0, 2) returns 0 or 1, so each slap animation is picked half the time.
        var Rand = Random.Range(0, 2);
        if (Rand == 0)
        {
            AnimCam.Play("playerSlapped");
        }
        else if (Rand == 1)
        {
            AnimCam.Play("playerSlapped2");
        }
        yield return new WaitForSeconds(0.7f);
        // If a knockout began during the attack, the agent stays stopped because KnockoutRoutine
        // restarts it itself.
        if (!Hurt) Agent.isStopped = false;
        Attacking = false;
        Sounds.PlayOneShot(Laughter);
        StartCoroutine(Rest());
    }

    /// <summary>
    /// Restores Interested after 20 s, ending the stare-only state so detection can start a new
    /// chase.
    /// </summary>
    private IEnumerator Rest()
    {
        yield return new WaitForSeconds(20f);
        Interested = true;
    }
    public void KnockedOut()
    {
        // Repeated knockouts are ignored while already hurt.
        if (Hurt == true) { return; };
        Hurt = true;
           
        CollisionTrapObject.SetActive(false); //This lets the player close in while he aint moving to get caught.
        Chasing = false;
        Agent.isStopped = true;
        Anim.speed = 1.0F;
        newAnimation = "KnockedOut";
        if (NormalLogicStatus == false)
        {
            Anim.CrossFade("FallDown", CrossFadeSpeed);
        }
        
        StartCoroutine(KnockoutRoutine());
    }

    //Coroutines

    IEnumerator KnockoutRoutine()
    {
        // Waiting for the full fall clip before the stand-up trigger keeps it from cutting the
        // fall short; 6.5 s more then pass before movement, wandering and the trap object come
        // back.
        yield return new WaitForSeconds(FallDownClip.length);
        Anim.SetTrigger("StandUp");
        Anim.speed = 1.0F;
        newAnimation = "StandUp";
        yield return new WaitForSeconds(6.5f); //how long he should take to stand up right
        Hurt = false;
        Chasing = false;
        Agent.isStopped = false;
        WanderingPathCheck = false;
        CollisionTrapObject.SetActive(true);
    }

    public void OnAnimatorIK(int layerIndex)
    {
        // The weight aims for StareWeight while staring or chasing and drops to zero during
        // attacks or knockouts; at 60 fps with LookSpeed 6, t is 0.1, so SmW closes 10% of the gap
        // each frame.
        float targetW = (StareAtPlayer || Chasing) && !Attacking && !Hurt ? StareWeight : 0f;
        float t = Mathf.Clamp01(Time.deltaTime * LookSpeed);
        SmW = Mathf.Lerp(SmW, targetW, t);

        // Weights below 0.01 are treated as off, so the blend ends cleanly instead of approaching
        // zero forever.
        if (SmW < 0.01f)
        {
            Anim.SetLookAtWeight(0f);
            return;
        }

        if (PlayerHead == null)
        {
            return;
        }
            // The look target is smoothed with the same t so the head does not jerk when the
            // player moves.
            SLP = Vector3.Lerp(SLP, PlayerHead.position, t);

        Anim.SetLookAtWeight(SmW);
        Anim.SetLookAtPosition(SLP);
    }
}
