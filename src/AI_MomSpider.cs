/*
 * Drives the mother spider enemy as a NavMeshAgent state machine. Its boolean flags (hit, eating,
 * angry, chasing, idle, running to a point, walking) are checked each frame in a fixed priority
 * order, and the animation, bone look-at and material are updated alongside. Start applies
 * difficulty from PlayerPrefs and sends her to one of two run points. From there she idles,
 * patrols random waypoints, chases when angry or when ChaseAction is called, and catches the
 * player through MomCaughtPlayer once close and seen. Stuns and the post-catch reset run as
 * coroutines that return her to chasing or patrol, and after a chase ends the harder difficulties
 * drop webs on a timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using com.ootii.Actors.BoneControllers;

public class AI_MomSpider : MonoBehaviour
{
    public float Walk_Speed = 3f;
    public float Run_Speed = 5f;

    public float Walk_Anim = 1.1f;
    public float Run_Anim = 1.2f;

    /// <summary>
    /// Movement is driven only through this agent: speed is set each frame from the active state
    /// and the destination is refreshed while walking, running or chasing.
    /// </summary>
    public NavMeshAgent Agent;
    public Vector3 CurrentTarget;
    public int CurrentWaypoint;
    public List<Transform> Waypoints;
    /// <summary>
    /// Index drawn by ChooseWaypoint; after each pick it equals CurrentWaypoint, which the next
    /// pick must differ from.
    /// </summary>
    public int WaypointNumb;

    public Transform Player;

    public bool RunningToPoint;
    public bool IsAngry;
    public bool IsChasing;
    public bool IsWalking;
    public bool IsIdle;
    public bool IsHit;
    public bool IsEating;

    /// <summary>
    /// Seconds spent idle before ChooseWaypoint sends her walking again; TimerChoosing counts up to
    /// it and is zeroed whenever she chases or is hit.
    /// </summary>
    public float TimerMaxNewNav = 5f;
    public float TimerChoosing;
    /// <summary>
    /// Arrival radius for walking and run-to-point: once she is this close to CurrentTarget she
    /// switches to idle.
    /// </summary>
    public float DistanceFromNav = 2f;

    /// <summary>
    /// Set while the player's collider stays inside her trigger and cleared on exit; catching and
    /// resuming the chase after a stun both depend on it.
    /// </summary>
    public bool PlayerClose;

    public Transform Run1;
    public Transform Run2;

    public Enter_SC SC;

    public bool CapableOfWebs; // choose whether the mom spider is capable of leaving webs or not depending on diff.
    public GameObject Web;
    public Transform WebSpawnP;
    public bool WebPregnant;
    public float TimerAddWeb;
    public float TimerMaxWeb;

    public Animation Anim;
    public AnimationClip WalkAnim;
    public AnimationClip Idle;
    public AnimationClip Stunned;
    public AnimationClip EatPlayer;

    public Eyes_MomSpider Eyes;

    public BoneController BC;

    public Transform PlayerHead;
    public Transform PlayerHeadHand;
    public Transform LookAtP;

    public ScreenEffects ScreenEffects;
    public BGManager BG;

    public AudioSource Steps;
    public AudioSource Breath;

    public AudioSource HitScream;
    public AudioSource MomEat;

    public Material Mom;
    public Texture MomNormal;
    public Texture MomAngry;

    public Texture MomNormalNM;
    public Texture MomAngryNM;

    public Color MomNormalEyes;
    public Color MomAngryEyes;

    public TeddyHunt TH;

    public Transform NewNav;

    /// <summary>
    /// Appends NewNav to the patrol pool so later ChooseWaypoint calls can pick it; adding the same
    /// transform twice gives two indices with the same position.
    /// </summary>
    public void AddNewNav()
    {
        Waypoints.Add(NewNav);
    }

    private void Start()
    {
        Agent.enabled = true;
        // Diff 0 to 5 map to rising chase speeds and animation rates, and only 4 and 5 enable
        // webs; any other value keeps the inspector values.
        if(PlayerPrefs.GetInt("Diff") == 0)
        {
            Run_Speed = 3.4f;
            Run_Anim = 1.35f;
        }
        else if(PlayerPrefs.GetInt("Diff") == 1)
        {
            Run_Speed = 4.8f;
            Run_Anim = 1.6f;
        }
        else if(PlayerPrefs.GetInt("Diff") == 2)
        {
            Run_Speed = 5.5f;
            Run_Anim = 1.83f;
        }
        else if(PlayerPrefs.GetInt("Diff") == 3)
        {
            Run_Speed = 8.5f;
            Run_Anim = 2.83f;
        }
        else if (PlayerPrefs.GetInt("Diff") == 4)
        {
            Run_Speed = 11f;
            Run_Anim = 3.4f;
            CapableOfWebs = true;
        }
        else if (PlayerPrefs.GetInt("Diff") == 5)
        {
            Run_Speed = 13.5f;
            Run_Anim = 3.75f;
            CapableOfWebs = true;
        }
        // Random.Range with int bounds excludes the maximum, so rand is 0 or 1 and each run point
        // has an even chance.
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            CurrentTarget = Run1.position;
        }
        else if (rand == 1)
        {
            CurrentTarget = Run2.position;
        }
        // Running to a point is her opening state; with no higher flag set, Update drives her
        // there at speed 20 and then switches to idle.
        RunningToPoint = true;
    }

    void Chase()
    {
        Agent.speed = Run_Speed;
        ScreenEffects.NormalSee = true;
        TimerChoosing = 0;
        // A zero agent velocity means she is blocked or has arrived, so she idles and turns toward
        // the player, but not while the scream object is active or the player hides.
        if (Agent.velocity == Vector3.zero)
        {
            Anim.CrossFade(Idle.name);
            if (!Eyes.ScreamSee.activeSelf && !Eyes.PlayerStatus.HidingFromMom)
            {
                Vector3 direction = Player.position - transform.position;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 15);
            }
        }
        else
        {
            Anim.CrossFade(WalkAnim.name);
            Anim[WalkAnim.name].speed = Run_Anim;
        }
        // While the player hides the destination is not updated, so she keeps heading to the last
        // position set.
        if (Eyes.PlayerStatus.HidingFromMom)
        {
            return;
        }
        Agent.SetDestination(Player.position);
    }

    void Update()
    {
        // Contact check runs before the state machine: the first close frame starts a chase, and a
        // later one while Eyes reports sight ends in a catch.
        if (PlayerClose && !IsHit && !IsEating && SC.Entered_SC && !Eyes.PlayerStatus.HidingFromMom)
        {
            if (!IsChasing)
            {
                ChaseAction();
            }
            else if(Eyes.Seeing)
            {
                MomCaughtPlayer();
            }
        }
        // Textures value 1 picks the NM texture set and 0 the normal one; any other value leaves
        // the material untouched. TeddyHunt's AlreadyHunted switches to the angry texture and eye
        // glow.
        int texture = PlayerPrefs.GetInt("Textures");
        if (!TH.AlreadyHunted)
        {
            if (texture == 1 || texture == 0)
            {
                Mom.mainTexture = texture == 1 ? MomNormalNM : MomNormal;
                Mom.SetColor("_GlowColor", MomNormalEyes);
            }
        }
        else
        {
            if (texture == 1 || texture == 0)
            {
                Mom.mainTexture = texture == 1 ? MomAngryNM : MomAngry;
                Mom.SetColor("_GlowColor", MomAngryEyes);
            }
        }
        // TimerMaxWeb records which stage has fired. A web drops once as 2.5 s, 7 s and 13 s are
        // passed, and the 13 s stage also ends the cycle and rearms the stages for the next one.
        if (!WebPregnant)
        {
            TimerAddWeb = 0;
        }
        else
        {
            TimerAddWeb += Time.deltaTime;
            bool dropWeb = true;
            if(2.5  <= TimerAddWeb && TimerMaxWeb == 0)
            {
                TimerMaxWeb = 1;
            }
            else if (7 <= TimerAddWeb && TimerMaxWeb == 1)
            {
                TimerMaxWeb = 2;
            }
            else if (13 <= TimerAddWeb && TimerMaxWeb == 2)
            {
                TimerAddWeb = 0;
                TimerMaxWeb = 0;
                WebPregnant = false;
            }
            else
            {
                dropWeb = false;
            }
            if (dropWeb)
            {
                Instantiate(Web, WebSpawnP.transform.position, WebSpawnP.rotation);
            }
        }
        // The look-at target is the player's head, or the head hand while eating; the motor is set
        // directly and also through BoneLookFallback.
        var motor = BC.GetMotor<LookAtMotor>();
        if (motor != null)
            motor.TargetTransform = (IsEating ? PlayerHeadHand : PlayerHead).transform;
        BoneLookFallback.SetTarget(BC, IsEating ? PlayerHeadHand.transform : PlayerHead.transform);
        // States are tested in priority order because several flags can be true at once: hit, then
        // eating, angry, chasing, idle, running to a point and walking.
        if (IsHit)
        {
            if (BC && Agent)
            {
                BC.enabled = false;
                Agent.speed = 0;
                ScreenEffects.NormalSee = false;
                TimerChoosing = 0;
            }
        }
        else if (IsEating)
        {
            // While eating nothing below runs; the head hand is kept facing LookAtP until
            // ResetEntireThing clears IsEating.
            PlayerHeadHand.transform.LookAt(LookAtP.position);
            return;
        }
        else
        {
            if (IsAngry)
            {
                // Anger forces a chase every frame, so angry overrides idle and patrol states.
                ChaseAction();
                if (!IsChasing)
                {
                    return;
                }

                BC.enabled = true;
                if (Eyes.ScreamSee.activeSelf)
                {
                    BG.MomHunting = SC.Entered_SC;
                }

                Chase();
            }
            else if (IsChasing)
            {
                if (Eyes.ScreamSee.activeSelf)
                {
                    BC.enabled = true;
                    BG.MomHunting = SC.Entered_SC;
                }

                Chase();
            }
            else if (IsIdle)
            {
                // Idle runs until TimerChoosing reaches TimerMaxNewNav, for example 5 s by
                // default, after which ChooseWaypoint sets IsWalking and clears IsIdle.
                TimerChoosing += Time.deltaTime;
                Anim.CrossFade(Idle.name);
                if (TimerChoosing >= TimerMaxNewNav)
                {
                    TimerChoosing = 0;
                    ChooseWaypoint();
                }
            }
            else if (RunningToPoint)
            {
                if (!Agent) { return; }
                Agent.speed = 20;
                Anim.Play(WalkAnim.name);
                Anim[WalkAnim.name].speed = 2.5f;
                Agent.SetDestination(CurrentTarget);
                if (DistanceFromNav >= Vector3.Distance(transform.position, CurrentTarget))
                {
                    RunningToPoint = false;
                    IsIdle = true;
                }
            }
            else if (IsWalking)
            {
                Agent.speed = Walk_Speed;
                Anim.CrossFade(WalkAnim.name);
                Anim[WalkAnim.name].speed = 0.7f;
                Agent.SetDestination(CurrentTarget);
                if (DistanceFromNav >= Vector3.Distance(transform.position, CurrentTarget))
                {
                    IsWalking = false;
                    IsIdle = true;
                }
            }
        }
    }

    /// <summary>
    /// Ends a chase with a catch: music stops, the eat animation and sound play,
    /// PlayerStatus.MomDeath is called and ResetEntireThing is scheduled.
    /// </summary>
    public void MomCaughtPlayer()
    {
        BC.enabled = true;
        BG.HouseMusic.gameObject.SetActive(false);
        BG.MomHunting = false;
        BG.CellarMusic.gameObject.SetActive(false);
        Anim[EatPlayer.name].speed = 0.7f;
        Anim.CrossFade(EatPlayer.name);

        AudioSource OldVoice = Eyes.ScreamSee.GetComponent<AudioSource>();
        if (!OldVoice)
        {
            return;
        }
        OldVoice.Stop();

        Eyes.PlayerStatus.MomDeath();
        MomEat.Play();
        IsEating = true;
        SC.MomMesh.SetActive(true);
        // Setting the destination to her own position halts the agent in place, and clearing
        // PlayerClose keeps Update from starting a new chase or catch during the eat.
        Agent.destination = this.transform.position;
        PlayerClose = false;

        StartCoroutine(ResetEntireThing());
    }

    /// <summary>
    /// Runs 19 s after a catch, clearing eating and chasing. Only when the PlayerStatus has a
    /// MomPlayer object is that object hidden and patrol resumed from a fresh waypoint.
    /// </summary>
    IEnumerator ResetEntireThing()
    {
        yield return new WaitForSeconds(19.0f);
        IsEating = false;
        IsChasing = false;
        BC.enabled = false;
        ScreenEffects.NormalSee = false;
        BG.MomHunting = false;

        if (Eyes && Eyes.PlayerStatus && Eyes.PlayerStatus.MomPlayer)
        {
            Eyes.PlayerStatus.MomPlayer.SetActive(false);
            Eyes.IsChasing = false;
            Eyes.ScreamSee.SetActive(false);

            if (BG && BG.CellarMusic)
            {
                BG.CellarMusic.gameObject.SetActive(true);
                ChooseWaypoint();
                IsWalking = true;
                RunningToPoint = false;
            }
        }
    }

    /// <summary>
    /// Stuns her unless she is eating: movement flags are cleared and IsHit makes Update disable
    /// the bone controller and zero the speed until MomHit ends.
    /// </summary>
    public void HitMom()
    {
        if (IsEating) { return; }
        IsChasing = false;
        IsWalking = false;
        IsIdle = false;
        IsHit = true;
        AudioSource OldVoice = Eyes && Eyes.ScreamSee ? Eyes.ScreamSee.GetComponent<AudioSource>() : null;
        if (!OldVoice)
        {
            return;
        }
        OldVoice.Stop();
        HitScream.Play();
        RunningToPoint = false;
        Anim.CrossFade(Stunned.name);
        // Stopping all coroutines first means a second hit during a stun restarts the stun wait
        // instead of running two.
        StopAllCoroutines();
        StartCoroutine(MomHit());
    }

    IEnumerator MomHit()
    {
        if (Stunned && Anim)
        {
            // The stun lasts exactly the stunned clip's length.
            yield return new WaitForSeconds(Anim[Stunned.name].length);
            IsHit = false;
            // After the stun she catches the player if still close, resumes the chase if the
            // player is inside the SC area but not close, and otherwise gives up and patrols.
            if (SC.Entered_SC)
            {
                if (PlayerClose)
                {
                    if (!IsEating && SC.Entered_SC && !Eyes.PlayerStatus.HidingFromMom)
                    {
                        MomCaughtPlayer();
                    }
                }
                else
                {
                    ChaseAction();
                }
            }
            else
            {
                IsChasing = false;
                BC.enabled = false;
                ScreenEffects.NormalSee = false;
                BG.MomHunting = false;
                Eyes.IsChasing = false;
                Eyes.ScreamSee.SetActive(false);
                ChooseWaypoint();
                IsWalking = true;
                RunningToPoint = false;
            }
        }
    }

    /// <summary>
    /// Has no effect while hit or eating; otherwise it clears every other movement flag so chasing
    /// wins and aims the agent at the player at once.
    /// </summary>
    public void ChaseAction()
    {
        if (IsHit || IsEating)
        {
            return;
        }
        IsChasing = true;
        IsWalking = false;
        IsIdle = false;
        RunningToPoint = false;
        Agent.SetDestination(Player.position);
    }

    /// <summary>
    /// Drops the chase and returns to walking toward a new waypoint; when webs are enabled it also
    /// arms the web timer that Update advances.
    /// </summary>
    public void StopChase()
    {
        if (IsEating)
        {
            return;
        }
        IsChasing = false;
        BC.enabled = false;
        ScreenEffects.NormalSee = false;
        BG.MomHunting = false;
        Eyes.IsChasing = false;
        Eyes.ScreamSee.SetActive(false);
        ChooseWaypoint();
        IsWalking = true;
        IsIdle = false;
        RunningToPoint = false;
        
        if (CapableOfWebs)
        {
            WebPregnant = true;
        }
    }

    public void ChooseWaypoint()
    {
        // Redraws until the index differs from the previous one, so the same waypoint index is
        // never picked twice in a row.
        do
        {
            WaypointNumb = Random.Range(0, Waypoints.Count);
        }
        while (WaypointNumb == CurrentWaypoint);
        CurrentWaypoint = WaypointNumb;
        // A destroyed or empty entry still becomes CurrentWaypoint, but the target and walking
        // flags are left unchanged.
        if (Waypoints[WaypointNumb] == null)
        {
            return;
        }
        CurrentTarget = Waypoints[WaypointNumb].position;
        IsWalking = true;
        IsIdle = false;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            PlayerClose = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            PlayerClose = false;
        }
    }
}
