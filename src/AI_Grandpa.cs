/*
 * Drives one enemy around a NavMesh through a set of flag-based states: chasing, idle, searching,
 * following a noise object and walking to waypoints. Each physics step FixedUpdate casts a sight
 * ray at the player, handles doors, picks up noise objects, advances trap and sauna timers,
 * updates blind visuals and shotgun fire, runs the first state branch whose flags match, then sets
 * animation and checks whether the player is caught. Public hooks such as PepperHit, ShootDart,
 * FrozenEnemy, StopAI and SensorPlayer change those flags, and coroutines finish each effect after
 * a fixed delay. Catching is shared with the ally through its CaughtPlayer flag and StopAI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Actors.BoneControllers;
using com.ootii.Cameras;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;

public class AI_Grandpa : MonoBehaviour
{
    /// <summary>
    /// Door the ray is currently working on; it is passed back to EnemyDoorRay.Cast only while
    /// IsOpeningDoor is set and is cleared whenever no door is being opened.
    /// </summary>
    private Collider workingDoor;
    /// <summary>
    /// Last door this script opened or closed, and the Time.time when it did; a "ProcessState" door
    /// matching it is passed through for 3 s.
    /// </summary>
    private Collider movedDoor;
    private float movedDoorTime;

    /// <summary>
    /// Catch range; Start raises it to 3.5 at difficulty 4 and 4 at difficulty 5.
    /// </summary>
    public float DistanceJumpscare = 1.5f;

    [Header("Other Enemy Script")]
    public AI_Granny Ally;

    [Header("Animations")]
    public Animation Anim;
    public AnimationClip Idle;
    public AnimationClip WalkAnim;
    public AnimationClip JumpscarePlayer;
    public AnimationClip UnderBed;
    public AnimationClip Tranquilized;
    public AnimationClip Search;
    public AnimationClip Pepper;
    public AnimationClip Frozen;
    public AnimationClip Shoot;

    [Header("Audio Source")]
    public AudioSource JumpscareHitNM;
    public AudioSource JumpscareBed;
    public AudioSource HitSound;

    [Header("Settings")]
    public bool IsShooting;
    /// <summary>
    /// Counts up only while every shot condition holds and is not cleared when they stop holding,
    /// so a part-filled interval carries over to the next chase.
    /// </summary>
    public float TimerShoot;
    public float TimerMaxShoot = 3f;
    public float Walk_Speed = 3f;
    public float Run_Speed = 5f;
    public float Walk_Anim = 1.1f;
    public float Run_Anim = 1.2f;

    [Header("A.I + NavMesh")]
    public NavMeshAgent Agent;
    public Vector3 CurrentTarget;

    /// <summary>
    /// Index into Waypoints; ChooseWaypoint never repeats it while the list has more than one
    /// entry.
    /// </summary>
    public int CurrentWaypoint;
    public List<Transform> Waypoints;
    public int WaypointNumb;

    [Header("Other Essentials")]
    public Transform Player;
    public BoneController BC;
    public Transform PlayerHead;
    public PlayerStatus PlayerStatus;
    public WindowJumping WJ;
    public Furniture Furni;

    public bool UnSeenPlayer;
    public Eyes_Grandpa EnemyVision;

    [Header("Sauna Settings")]
    public bool IsInSauna;
    public bool SaunaLocked;
    /// <summary>
    /// Both sauna timers return to 0 in UpdateSauna whenever the enemy is not shut in with the
    /// handle on.
    /// </summary>
    public float TimerInSauna;
    public float TimerInDangerSauna;
    public float TimerSaunaMax = 20f;
    public Transform SaunaPoint;
    public Transform SaunaPoint2;
    public SaunaDeath Sdeath;
    public bool IsDying;

    [Header("Blind Timer")]
    public bool IsBlind;
    /// <summary>
    /// Blindness ends once this reaches 30 s.
    /// </summary>
    public float BlindTimer;
    public SkinnedMeshRenderer Skin;
    public Shader OldShader;
    public Shader BlindShader;
    public Mesh MeshGood;
    public Mesh MeshBlind;
    public Color OldColor;
    public Color BlindColor;
    public bool PepperedEnemy;

    [Header("Weapon Stuff")]
    public GameObject Cane;
    public GameObject Shotgun;
    public GameObject SensorSprayKill;

    [Header("Other")]
    public bool CaughtPlayer;
    public bool IsOpeningDoor;
    public bool IsSearching;
    public bool IsAngry;
    public bool IsFollowingSound;
    public bool IsChasing;
    public bool IsWalking;
    public bool IsIdle;
    /// <summary>
    /// Time spent within DistanceFromNav of the noise target; reaching TimerMaxNoise (0.1 s)
    /// switches to searching.
    /// </summary>
    public float TimerNearNoise;
    public float TimerMaxNoise = 0.1f;
    public float TimerMaxNewNav = 5f;
    /// <summary>
    /// Idle time; a new waypoint is chosen when it reaches TimerMaxNewNav.
    /// </summary>
    public float TimerChoosing;

    public float SearchTimer;
    public float MaxSearch = 5f;

    [Header("Sounds")]
    public AudioSource GrannyVoiceSource;
    public AudioClip[] VoiceLinesEnemy;

    [Header("Distance Functions")]
    public float DistanceFromNav = 2f;
    public float DistanceFromPlayer = 1.5f;
    public bool PlayerClose;
    public float DoorDistance = 4f;
    public float TimerDoorOpening;
    public float TimerMaxDoor = 2f;
    public bool CanOpenClosets;
    /// <summary>
    /// Number of rattles on a locked door, capped at 3 by DoorAttempt.
    /// </summary>
    public float LockedDoorAttempts;
    public AudioClip LockedDoor;

    [Header("Enemy Hunt")]
    public TeddyHunt TH;

    [Header("More Settings")]
    public GameObject NoiseObj;
    public Transform OpenDoorRay;
    public string NoiseObjectTag = "noiseobject";

    [Header("Music")]
    public BGManager MusicBG;

    [Header("Other Effects")]
    public ScreenEffects ScreenEffects;

    [Header("Trap Stuff")]
    public bool TrapPregnant = true;
    public float TimerDropTrap;
    public float TimerMaxTrap = 2f;
    /// <summary>
    /// Delay after a search ends before PlacingTrap starts; TimerDropTrap then runs for
    /// TimerMaxTrap before the trap spawns, so with the defaults the trap appears 6 + 2 = 8 s after
    /// the search.
    /// </summary>
    public float TimerAfterSearchTrap;
    public float TimerAfterSearchTrapMax = 6f;
    public GameObject BearTrap;
    public GameObject BearTrapNM;
    public Transform PointTrap;
    public float MaxTraps = 5f;
    /// <summary>
    /// Refilled every step from the "BearTrapActivated" tag; the search branch counts it.
    /// </summary>
    public GameObject[] traps;
    public bool PlacingTrap;
    public bool NeedsToBirthTrap;

    [Header("Raycast")]
    public float DistanceRayPL = 6f;
    public Transform RayCheckP;
    public bool PlayerTouchedRay;
    public LayerMask LayerExP;

    [Header("Bed Stuff")]
    public Transform BedCam1;
    public Transform BedCam2;
    public Transform BedCam3;

    public float TimerBedCaught;
    public float MaxBedCaughtTimer = 2.5f;

    [Header("Other Pos")]
    public Vector3 PlayerPos;
    public Transform PlayerSpot;
    public EnemyController EC;
    public Paused Pause;
    public AudioSource FootstepS;

    public LayerMask LayerEx;

    /// <summary>
    /// All three must hold before SetDestination is called, because Unity reports an error when it
    /// is called on an agent that is disabled or off the NavMesh.
    /// </summary>
    private bool AgentReady {
        get {
            return Agent && Agent.enabled && Agent.isOnNavMesh;
        }
    }

    private bool AllyCaught {
        get {
            return Ally && Ally.CaughtPlayer;
        }
    }

    /// <summary>
    /// True while the shot animation runs; it holds chase speed at 0 and blocks catching.
    /// </summary>
    private bool ProjectileBusy {
        get {
            return IsShooting;
        }
    }

    private void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so no saved difficulty means the lowest
        // tier; the clamp keeps the index inside the six-entry tables below.
        int diff = Mathf.Clamp(PlayerPrefs.GetInt("Diff"), 0, 5);

        // Example: diff = 2 gives run speed 5, run animation speed 2.5 and a 1.1 s shot interval.
        Run_Speed = new float[] { 2.5f, 3.8f, 5f, 8.5f, 12f, 14f }[diff];
        Run_Anim = new float[] { 1.25f, 1.9f, 2.5f, 4.25f, 5f, 5.5f }[diff];
        TimerMaxShoot = new float[] { 2.0f, 1.8f, 1.1f, 0.8f, 0.5f, 0.15f }[diff];

        // The two hardest tiers also shorten the sauna limit from 20 s to 5 s.
        if (diff >= 4) {
            DistanceJumpscare = diff == 4 ? 3.5f : 4f;
            TimerSaunaMax = 5f;
        }

        // With the flashlight setting on, both shaders are Standard and both colors are the same
        // grey, so blindness only swaps the mesh.
        bool flashlightOn = PlayerPrefs.GetInt("FlashLightIsOn") == 1;

        // Shader.Find returns null for an unknown name, and the material update later skips
        // assigning a null shader.
        OldShader = Shader.Find(flashlightOn ? "Standard" : "Legacy Shaders/Self-Illumin/Bumped Diffuse");
        BlindShader = Shader.Find(flashlightOn ? "Standard" : "Particles/Standard Unlit");

        if (flashlightOn)
        {
            OldColor = BlindColor = new Color(0.462264f, 0.462264f, 0.462264f, 1f);
        }

        // Shot playback speed comes from its own table, for example 1.3 at difficulty 2;
        // ShotgunFinishShot divides the clip length by this speed.
        if (Anim && Shoot && Anim[Shoot.name] != null) {
            Anim[Shoot.name].speed = new float[] { 0.8f, 1f, 1.3f, 1.4f, 1.6f, 2f }[diff];
        }

        // A value of 1 shows the cane, 2 shows the shotgun, and anything else shows neither;
        // nothing here hides a weapon that is already active.
        int weapon = PlayerPrefs.GetInt("Grandpa");

        if (weapon == 1 && Cane) {
            Cane.SetActive(true);
        }
        if (weapon == 2 && Shotgun) {
            Shotgun.SetActive(true);
        }
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate is the fixed step, so every timer here advances once per
    /// physics step.
    /// </summary>
    private void FixedUpdate()
    {
        if (!Player || !this.PlayerStatus || !Agent) {
            return;
        }

        // The ray counts only if the first thing hit on LayerExP within DistanceRayPL is tagged
        // Player, so walls in between block it.
        if (RayCheckP) {
            RayCheckP.LookAt(PlayerHead ? PlayerHead.position : Player.position);

            RaycastHit hit;
            PlayerTouchedRay = Physics.Raycast(RayCheckP.position, RayCheckP.forward, out hit, DistanceRayPL, LayerExP)
                && hit.collider.CompareTag("Player");
        }

        // PlayerClose comes from this object's trigger; together with a clear ray it starts a
        // chase unless the enemy is blind, already chasing, the player is hidden, or the vision's
        // SC reports Entered_SC.
        if (PlayerClose && PlayerTouchedRay && !IsBlind && !IsChasing && !this.PlayerStatus.HidingFromHouseEnemy)
        {
            if (!EnemyVision || !EnemyVision.SC || !EnemyVision.SC.Entered_SC) {
                ChaseAction();
            }
        }
        // The agent is disabled in these states, so this runs before the AgentReady check and only
        // turning and weapon colliders are updated.
        if (CaughtPlayer || IsDying) {
            if (CaughtPlayer) {
                UpdateCaughtLook();
            }
            UpdateWeaponColliders();
            return;
        }

        if (!AgentReady) {
            return;
        }

        // Clearing workingDoor when no door is in progress makes the next ray cast start without a
        // preferred door.
        CheckDoors();
        if (!IsOpeningDoor) {
            workingDoor = null;
        }

        traps = GameObject.FindGameObjectsWithTag("BearTrapActivated");

        SetNewBoneControllerStare(PlayerHead);

        // Only one noise object is taken, and because this runs every step the follow-sound state
        // is reasserted while any noise exists, which also cuts off idling, walking and searching.
        GameObject noisyPlace = GameObject.FindGameObjectWithTag(NoiseObjectTag);
        if (noisyPlace && !IsChasing && !IsAngry && !PepperedEnemy) {
            NoiseObj = noisyPlace;
            IsFollowingSound = true;
            IsWalking = IsIdle = IsSearching = false;
            ResetCertainTimer();
        }

        // Search end sets NeedsToBirthTrap, which starts the two-stage trap countdown below; each
        // stage's timer resets while its flag is off.
        if (NeedsToBirthTrap)
        {
            TimerAfterSearchTrap += Time.deltaTime;

            if (TimerAfterSearchTrap >= TimerAfterSearchTrapMax) {
                PlacingTrap = true;
                NeedsToBirthTrap = false;
                TimerAfterSearchTrap = 0;
            }
        }
        else
        {
            TimerAfterSearchTrap = 0;
        }

        if (PlacingTrap) {
            TimerDropTrap += Time.deltaTime;

            if (TimerDropTrap >= TimerMaxTrap) {
                // A Textures setting of 1 selects the alternate trap prefab, matching the
                // alternate jumpscare sound in CatchPlayer.
                GameObject trap = PlayerPrefs.GetInt("Textures") == 1 ? BearTrapNM : BearTrap;

                if (trap && PointTrap) {
                    Instantiate(trap, PointTrap.position, PointTrap.rotation);
                }

                PlacingTrap = false;
                TimerDropTrap = 0;
            }
        }
        else
        {
            TimerDropTrap = 0;
        }

        // Anger forces a chase every step unless pepper has hit.
        if (IsAngry && !PepperedEnemy && !IsChasing) {
            ChaseAction();
        }

        if (FootstepS) {
            // While placing a trap or opening a door the footsteps fade by 1.5 per second; Unity
            // clamps AudioSource volume to 0..1, otherwise it snaps back to full.
            FootstepS.volume = PlacingTrap || IsOpeningDoor ? FootstepS.volume - 1.5f * Time.deltaTime : 1f;
        }

        UpdateSauna();

        // UpdateSauna can end in EC.GrandpaDeath, which may set IsDying or deactivate this object.
        if (IsDying || !gameObject.activeInHierarchy) {
            return;
        }

        if (SensorSprayKill) {
            SensorSprayKill.SetActive(IsBlind);
        }

        if (!IsBlind) {
            BlindTimer = 0f;
        }
        else
        {
            BlindTimer += Time.deltaTime;
            if (BlindTimer >= 30f)
            {
                IsBlind = false;
                BlindTimer = 0;
            }
        }

        if (Skin)
        {
            if (IsBlind && MeshBlind) {
                Skin.sharedMesh = MeshBlind;
            }
            else if (!IsBlind && MeshGood) {
                Skin.sharedMesh = MeshGood;
            }

            // Renderer.material returns this renderer's own material instance, so the shader and
            // color change affects only this enemy.
            Material material = Skin.material;

            Shader shader = IsBlind ? BlindShader : OldShader;

            if (shader) {
                material.shader = shader;
            }
            material.color = IsBlind ? BlindColor : OldColor;
        }
        FallingHolder playerFall = Player.GetComponent<FallingHolder>();
        bool playerFalling = playerFall && (playerFall.isLanding || playerFall.isFalling);

        // Shots need a carried shotgun, the player seen while chasing, and the player neither
        // falling, landing nor hiding under things. At diff = 5 the interval is 0.15 s plus the
        // shot's play time.
        if (Shotgun && Shotgun.activeSelf && !IsShooting
            && EnemyVision && EnemyVision.Seeing && IsChasing && !playerFalling && !this.PlayerStatus.HidingUnderThings) {
            TimerShoot += Time.deltaTime;

            if (TimerShoot >= TimerMaxShoot) {
                TimerShoot = 0;
                IsShooting = true;
                // The coroutine clears IsShooting when the shot animation ends; until then the
                // !IsShooting check above stops another shot.
                StartCoroutine(ShotgunFinishShot());
                PlayClip(Shoot, Anim && Shoot && Anim[Shoot.name] != null
                    ? Anim[Shoot.name].speed : 1f);
            }
        }

        if (IsChasing)
        {
            if (this.ScreenEffects) {
                this.ScreenEffects.NormalSee = true;
            }

            CurrentTarget = PlayerSpot ? PlayerSpot.position : Player.position;

            // Hunt music and the bone look controller turn on only while the vision component also
            // reports chasing; ClearLookAndChase turns them off.
            if (EnemyVision && EnemyVision.IsChasing)
            {
                if (MusicBG) {
                    MusicBG.GrannyHunting = true;
                }

                if (BC) {
                    BC.enabled = true;
                }

            }

            IsWalking = IsIdle = IsFollowingSound = false;

            Agent.SetDestination(this.PlayerStatus.HidingUnderThings ? PlayerPos : CurrentTarget);

            // A squared speed below 1e-10 counts as standing still here and in the other branches.
            bool noVelocity = Agent.velocity.sqrMagnitude < 1e-10f;

            // Once the player is lost and the agent has stopped near its destination, within 4.5 m
            // if isStopped is set and 2.5 m otherwise, 100 is written into the vision's
            // TimerStopVision.
            if (UnSeenPlayer && !IsAngry && EnemyVision && !EnemyVision.PlayerSpotted && noVelocity && !IsOpeningDoor)
            {
                if (Vector3.Distance(transform.position, Agent.destination) <= (Agent.isStopped ? 4.5f : 2.5f)) {
                    EnemyVision.TimerStopVision = 100f;
                }
            }
            // Standing within 2.5 m of an angry or spotted player checks hiding spots each step;
            // any other step resets the bed timer, so the 2.5 s bed catch must accumulate without
            // a break.
            if ((IsAngry || EnemyVision && EnemyVision.PlayerSpotted) && noVelocity && Vector3.Distance(transform.position, Player.position) <= 2.5f) {
                CheckHidingPlayer();
            }
            else
            {
                TimerBedCaught = 0f;
            }

            // CheckHidingPlayer may have caught the player, so the step ends before the agent
            // speed is set.
            if (CaughtPlayer) {
                UpdateCaughtLook();
                UpdateWeaponColliders();
                return;
            }

            Agent.speed = IsOpeningDoor || SaunaLocked || ProjectileBusy ? 0f : Run_Speed;

            // Clearing noise objects while chasing keeps the noise branch from taking over when
            // the chase ends.
            MurderNoiseObjs();

            TimerNearNoise = 0;
        }
        else if (IsIdle && !IsAngry)
        {
            TimerChoosing += Time.deltaTime;

            PlayClip(Idle);

            if (TimerChoosing >= TimerMaxNewNav)
            {
                TimerChoosing = 0;
                ChooseWaypoint();
            }
        }
        else if (IsSearching && !IsAngry)
        {
            Agent.speed = 0;

            if (Agent.velocity.sqrMagnitude < 1e-10f) {
                SearchTimer += Time.deltaTime;
                TimerNearNoise = 0;
                PlayClip(Search);

                if (SearchTimer >= MaxSearch) {
                    SearchTimer = 0;
                    IsSearching = false;

                    // A trap is queued only while fewer than five activated traps exist.
                    if (TrapPregnant && traps.Length < 5) {
                        NeedsToBirthTrap = true;
                    }
                    if (Furni) {
                        Furni.CleanUp();
                    }

                    SpeakEnemy();

                    ChooseWaypoint();
                }
            }
        }
        else if (IsFollowingSound && !IsAngry && !PepperedEnemy)
        {
            IsWalking = false;

            if (NoiseObj) {
                CurrentTarget = NoiseObj.transform.position;
            }

            Agent.SetDestination(CurrentTarget);
            Agent.speed = IsOpeningDoor || SaunaLocked ? 0 : Run_Speed;

            // Example: staying within 2 m of the noise for 0.1 s turns following into searching
            // and destroys the noise objects; stepping out of range restarts the count.
            if (Vector3.Distance(transform.position, Agent.destination) <= DistanceFromNav) {
                TimerNearNoise += Time.deltaTime;

                if (TimerNearNoise >= TimerMaxNoise) {
                    IsFollowingSound = false;
                    IsSearching = true;

                    MurderNoiseObjs();
                }

            }
            else
            {
                TimerNearNoise = 0f;
            }
        }
        else if (IsWalking && !IsFollowingSound && !IsAngry)
        {
            Agent.speed = IsOpeningDoor || PlacingTrap ? 0 : Walk_Speed;

            PlayClip(WalkAnim, Walk_Anim);

            Agent.SetDestination(CurrentTarget);

            // Arrival uses the same DistanceFromNav radius as noise following.
            if (Vector3.Distance(transform.position, Agent.destination) <= DistanceFromNav)
            {

                // An out-of-range index or a missing transform gives an empty name, which maps to
                // 0 below.
                string waypointName = Waypoints != null && CurrentWaypoint >= 0 && CurrentWaypoint < Waypoints.Count
                    && Waypoints[CurrentWaypoint] ? Waypoints[CurrentWaypoint].name : "";

                // Example: arriving at "Nav18" passes 3 to EC.GrandpaySleep and returns, skipping
                // the animation and catch checks for this step; other waypoints make the enemy
                // idle.
                int sleepSpot = waypointName == "Nav7" ? 1 : waypointName == "Nav17" ? 2
                    : waypointName == "Nav18" ? 3 : waypointName == "Nav19" ? 4 : 0;

                if (sleepSpot > 0 && EC) {
                    EC.GrandpaySleep(sleepSpot);
                    return;
                }

                IsWalking = false;
                IsIdle = true;
            }
        }

        // Calls made earlier in this step may have deactivated the object.
        if (!gameObject.activeInHierarchy) {
            return;
        }

        // While peppered nothing here runs, so the Pepper clip keeps playing.
        if (!PepperedEnemy)
        {
            if (Agent.velocity.sqrMagnitude >= 1e-10f)
            {
                if (ProjectileBusy)
                {
                    LookAtThings(Player.gameObject, 15);
                }
                else
                {
                    // Walk playback speed is used only while walking and not placing a trap; every
                    // other movement uses the run speed.
                    PlayClip(WalkAnim, IsWalking && !PlacingTrap ? Walk_Anim : Run_Anim);
                }
            }
            else
            {

                if (IsSearching)
                {
                    PlayClip(Search);
                }
                else if (!ProjectileBusy)
                {
                    PlayClip(Idle);
                }

                // Standing in the sauna with GrandpaPresence set faces SaunaPoint ahead of the
                // player.
                if (Sdeath && Sdeath.GrandpaPresence && SaunaPoint)
                {
                    LookAtThings(SaunaPoint.gameObject, 15);
                }
                else if (IsChasing || ProjectileBusy)
                {
                    UpdateCaughtLook();
                }
            }
        }

        // Example: at difficulty 5 the player is caught from 4 m, but only while chased, seen, not
        // window-jumping, not falling or landing, not hiding under things, and not during a shot
        // or an ally's catch.
        if (Vector3.Distance(transform.position, Player.position) <= DistanceJumpscare && IsChasing && !AllyCaught && !ProjectileBusy) {
            if (!WJ || !WJ.IsJumping) {
                if (!playerFalling && !this.PlayerStatus.HidingUnderThings && EnemyVision && EnemyVision.Seeing) {
                    CatchPlayer();
                }
            }
        }

        if (CaughtPlayer) {
            UpdateCaughtLook();
        }

        UpdateWeaponColliders();
    }

    /// <summary>
    /// Missing animation, clip or clip state makes this a no-op; calling it every step with the
    /// same clip keeps that clip playing at the given speed.
    /// </summary>
    private void PlayClip(AnimationClip clip, float speed = 1f) {
        if (!Anim || !clip || Anim[clip.name] == null) {
            return;
        }

        Anim[clip.name].speed = speed;
        Anim.CrossFade(clip.name);
    }

    /// <summary>
    /// Counts only while shut in a sauna that has its handle on. With GrandpaPresence it forces a
    /// chase and, after 13.5 s, hands off to EC.GrandpaDeath. After TimerSaunaMax it heads for
    /// SaunaPoint2, and the same limit lets CheckDoors start rattling the sauna door.
    /// </summary>
    private void UpdateSauna() {
        if (!IsInSauna || !Sdeath || !Sdeath.Sauna || !Sdeath.Sauna.PutHandle) {
            TimerInSauna = TimerInDangerSauna = 0;
            return;
        }

        TimerInSauna += Time.deltaTime;

        if (Sdeath.GrandpaPresence)
        {
            if (!IsChasing) {
                ChaseAction();
            }

            TimerInDangerSauna += Time.deltaTime;

            if (TimerInDangerSauna >= 13.5f && EC) {
                EC.GrandpaDeath(false);
                return;
            }
        }

        if (TimerInSauna >= TimerSaunaMax && SaunaPoint2) {
            CurrentTarget = SaunaPoint2.position;

            if (AgentReady) {
                Agent.SetDestination(CurrentTarget);
            }
        }
    }

    /// <summary>
    /// Casts toward doors ahead and decides per door name whether to open, close, rattle or pass. A
    /// step with no hit drops every door timer and releases the agent. Each handled door sets
    /// IsOpeningDoor, which the state branches turn into a speed of 0.
    /// </summary>
    private void CheckDoors()
    {
        RaycastHit hit;

        if (!EnemyDoorRay.Cast(OpenDoorRay, Agent, DoorDistance, LayerEx, out hit,
            IsOpeningDoor ? workingDoor : null))
        {
            workingDoor = null;
            TimerDoorOpening = LockedDoorAttempts = 0;
            IsOpeningDoor = false;
            Agent.isStopped = false;
            return;
        }
        workingDoor = hit.collider;

        string doorName = hit.collider.gameObject.name;

        // A "ProcessState" door holds the enemy without running the timer; within 3 s of this
        // script moving that same door, it falls through to the last branch and the enemy walks
        // on.
        if (doorName == "ProcessState" && hit.collider.GetComponent<AnimatedStuff>())
        {
            if (hit.collider != movedDoor || Time.time - movedDoorTime >= 3f)
            {
                IsOpeningDoor = true;
                return;
            }
        }

        // Closet doors are opened only when CanOpenClosets is set; otherwise they reach the last
        // branch.
        bool closetDoor = doorName == "GarderobDoor" || doorName == "MetalLockerDoor";

        bool normalDoor = doorName == "Innerdoor" || doorName == "SmallDoor" || doorName == "MeatDoor"
            || doorName == "OldHouseWoodenDoor" || doorName == "OuthouseDoor" || doorName == "StealDoor"
            || closetDoor && CanOpenClosets;

        bool closeDoor = doorName == "Motorhuv2" || doorName == "ClosetDoorR2" || doorName == "ClosetDoorL2";

        if (normalDoor || closeDoor)
        {
            IsOpeningDoor = true;
            // Hold times before acting: 0.1 s for doors that are closed, 1 s for
            // wardrobes, 2 s for the rest.
            TimerMaxDoor = closeDoor ? 0.1f : closetDoor ? 1 : 2;

            // These doors never rattle, so the attempt count is cleared.
            LockedDoorAttempts = 0;

            TimerDoorOpening += Time.deltaTime;

            // Closets halt the agent's path outright; other doors rely on the zero speed from
            // IsOpeningDoor.
            if (closetDoor) {
                Agent.isStopped = true;
            }

            if (TimerDoorOpening >= TimerMaxDoor)
            {
                AnimatedStuff Animated = hit.collider.GetComponent<AnimatedStuff>();

                if (Animated)
                {
                    if (closeDoor) {
                        Animated.CloseAction();
                    }
                    else {
                        Animated.OpenAction();
                    }

                    // Remembered so a "ProcessState" door just moved is passed through for the
                    // next 3 s.
                    movedDoor = hit.collider;
                    movedDoorTime = Time.time;
                }
                TimerDoorOpening = 0;
            }
        }
        else if (doorName == "BastuDoor")
        {
            Sauna sauna = hit.collider.GetComponent<Sauna>();

            // A closed sauna without its handle is opened after 2 s.
            if (sauna && sauna.Closed && !sauna.PutHandle)
            {
                IsOpeningDoor = true;
                TimerMaxDoor = 2f;
                LockedDoorAttempts = 0;

                TimerDoorOpening += Time.deltaTime;

                if (TimerDoorOpening >= TimerMaxDoor)
                {
                    sauna.OpenDoor();
                    TimerDoorOpening = 0;
                }
            }
            else if(sauna && sauna.PutHandle && IsInSauna && TimerInSauna >= TimerSaunaMax)
            {
                IsOpeningDoor = true;
                TimerMaxDoor = 2f;

                TimerDoorOpening += Time.deltaTime;
                // Three rattles at 0.4, 0.8 and 1.2 s play the locked animation and sound; once
                // the timer passes 2 s the handle is removed.
                if (DoorAttempt(0.4f))
                {
                    Animation AnimDoor = hit.collider.GetComponent<Animation>();

                    if (AnimDoor) {
                        AnimDoor.Play("InnerdoorLocked_0");
                    }

                    AudioSource Sound = hit.collider.GetComponentInParent<AudioSource>();

                    if (Sound) {
                        Sound.PlayOneShot(sauna.DoorLocked);
                    }
                }
                else if (TimerDoorOpening > 2f && LockedDoorAttempts == 3)
                {
                    sauna.RemoveHandle();
                    LockedDoorAttempts = 0;
                }
            }
            else
            {
                // closetDoor is false for this name, so the agent is always released here.
                Agent.isStopped = closetDoor && IsChasing;
                IsOpeningDoor = false;
                TimerDoorOpening = 0;
            }
        }
        else if (doorName == "prisonDoor")
        {
            PrisondoorGranny door = hit.collider.GetComponent<PrisondoorGranny>();

            // A locked prison door gets three attempts 0.4 s apart, then a smack after 2 s;
            // isStopped stays off but IsOpeningDoor keeps speed at 0.
            if (door && door.PCT && door.PCT.Locked && !door.PCT.StoppedStuff)
            {
                IsOpeningDoor = true;
                TimerMaxDoor = 2f;

                TimerDoorOpening += Time.deltaTime;

                if (DoorAttempt(0.4f))
                {
                    door.GrannyAttempts();
                }
                else if (TimerDoorOpening > 2f && LockedDoorAttempts == 3)
                {
                    door.GrannySmackDoor();
                    LockedDoorAttempts = 0;
                }
                Agent.isStopped = false;
            }
            else
            {
                Agent.isStopped = closetDoor && IsChasing;
                IsOpeningDoor = false;
                TimerDoorOpening = 0;
            }
        }
        else if (doorName == "InnerdoorVind" || doorName == "Backdoor")
        {
            // These doors are rattled at 0.8, 1.6 and 2.4 s and opened after 4.3 s, with the agent
            // stopped throughout; the name alone decides this branch.
            IsOpeningDoor = true;
            TimerMaxDoor = 2f;
            TimerDoorOpening += Time.deltaTime;

            AtticDoorManage atticDoor = hit.collider.GetComponent<AtticDoorManage>();
            BackdoorManage backDoor = hit.collider.GetComponent<BackdoorManage>();

            if (DoorAttempt(0.8f))
            {
                if (atticDoor) {
                    atticDoor.LockedAttempt();
                }
                if (backDoor) {
                    backDoor.LockedAttempt();
                }
            }
            else if (TimerDoorOpening > 4.3f && LockedDoorAttempts == 3)
            {
                LockedDoorAttempts = 0;

                if (atticDoor) {
                    atticDoor.OpenDoor();
                }
                if (backDoor) {
                    backDoor.OpenDoor();
                }
            }
            Agent.isStopped = true;
        }
        else
        {
            // A closet reaching here, because closets cannot be opened, halts the agent while
            // chasing.
            Agent.isStopped = closetDoor && IsChasing;
            IsOpeningDoor = false;
            TimerDoorOpening = 0;
        }
    }

    /// <summary>
    /// Returns true at most three times per reset, each when the timer passes interval × (attempts
    /// + 1); with 0.4 that is after 0.4, 0.8 and 1.2 s.
    /// </summary>
    private bool DoorAttempt(float interval) {
        if (LockedDoorAttempts < 3f && TimerDoorOpening > interval * (LockedDoorAttempts + 1f)) {
            ++LockedDoorAttempts;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks hiding spots in a fixed order: both coffins and an unmoving car pull the player out
    /// at once and return, and beds need TimerBedCaught to reach MaxBedCaughtTimer first.
    /// </summary>
    private void CheckHidingPlayer()
    {
        if (this.PlayerStatus.InCoffinAttic && this.PlayerStatus.CoffinHide1) {
            this.PlayerStatus.CoffinHide1.GetOutM();
            return;
        }
        if (this.PlayerStatus.InCoffinBackyard && this.PlayerStatus.CoffinHide2) {
            this.PlayerStatus.CoffinHide2.GetOutM();
            return;
        }
        if (this.PlayerStatus.InCar && this.PlayerStatus.CarHide && this.PlayerStatus.CarHide.CarShit
            && !this.PlayerStatus.CarHide.CarShit.CarMoving) {
            this.PlayerStatus.CarHide.GetOutM();
            return;
        }
        if (this.PlayerStatus.InBed1 || this.PlayerStatus.InBed2 || this.PlayerStatus.InBed3) {
            TimerBedCaught += Time.deltaTime;

            // A bed catch ends the chase, resets the agent's baseOffset, plays the under-bed
            // scare, marks the player caught and stops the ally, unless the ally has already
            // caught the player.
            if (TimerBedCaught >= MaxBedCaughtTimer && !AllyCaught) {
                IsChasing = false;
                TimerBedCaught = 0f;
                Agent.baseOffset = 0f;
                ClearLookAndChase();
                this.PlayerStatus.GrandpaCaughtYouBed();

                if (JumpscareBed) {
                    JumpscareBed.Play();
                }
                if (Anim && UnderBed) {
                    Anim.Play(UnderBed.name);
                }

                CaughtPlayer = true;

                if (Ally) {
                    Ally.StopAI();
                }
            }
        }
    }

    /// <summary>
    /// Faces the camera point for whichever bed the player is in, otherwise the player.
    /// </summary>
    private void UpdateCaughtLook() {
        Transform t = this.PlayerStatus.InBed1 ? BedCam1
            : this.PlayerStatus.InBed2 ? BedCam2
            : this.PlayerStatus.InBed3 ? BedCam3 : Player;

        if (t) {
            LookAtThings(t.gameObject, 15);
        }
    }

    private void ClearLookAndChase() {
        if (BC) {
            BC.enabled = false;
        }
        if (MusicBG) {
            MusicBG.GrannyHunting = false;
        }
        if (this.ScreenEffects) {
            this.ScreenEffects.NormalSee = false;
        }
    }

    /// <summary>
    /// Shared by every stopping path; it leaves the agent and vision to the caller.
    /// </summary>
    private void HaltEnemy() {
        MurderNoiseObjs();
        TimerNearNoise = 0f;
        ClearLookAndChase();
        IsChasing = IsSearching = false;
        CurrentTarget = transform.position;
        IsShooting = false;
    }

    /// <summary>
    /// With IsDying set and the agent off, FixedUpdate only maintains the weapon collider, which
    /// SetWeaponCollider now enables.
    /// </summary>
    public void DeadDisable() {
        HaltEnemy();
        if (EnemyVision) {
            EnemyVision.IsChasing = false;
        }
        if (Agent) {
            Agent.enabled = false;
        }
        PepperedEnemy = false;
        IsDying = true;
    }

    /// <summary>
    /// Setting CaughtPlayer sends FixedUpdate down its caught path, so the stopped enemy keeps
    /// turning toward the player with vision off.
    /// </summary>
    public void StopAI() {
        HaltEnemy();

        if (Agent) {
            Agent.enabled = false;
        }

        PlayClip(Idle);

        if (EnemyVision) {
            EnemyVision.enabled = false;
        }

        CaughtPlayer = true;
        IsDying = false;
    }

    /// <summary>
    /// Re-enables the agent and vision but picks no new state; the flags left from before decide
    /// the next step.
    /// </summary>
    public void ResetAIDecision()
    {
        MurderNoiseObjs();

        if (Agent) {
            Agent.enabled = true;
        }

        TimerNearNoise = 0;

        PlayClip(Idle);

        if (EnemyVision) {
            EnemyVision.enabled = true;
        }

        CaughtPlayer = IsDying = false;
    }

    /// <summary>
    /// Hands off to EC.GrandpaDeath 1.7 s after the dart.
    /// </summary>
    public void ShootDart() {
        HaltEnemy();
        if (Agent) {
            Agent.enabled = false;
        }
        IsDying = true;
        PlayClip(Tranquilized);
        StartCoroutine(DartProcess());
    }

    /// <summary>
    /// Hands off to EC.GrandpaFrozeDeath after 2.5 s.
    /// </summary>
    public void FrozenEnemy() {
        HaltEnemy();
        if (Agent) {
            Agent.enabled = false;
        }
        IsDying = true;
        PlayClip(Frozen);
        StartCoroutine(FreezeProcess());
    }

    /// <summary>
    /// Blindness starts its 30 s count here, and the agent stays enabled but at speed 0. Peppered
    /// blocks noise following, forced chases and the movement animation until PepperedTimer clears
    /// it.
    /// </summary>
    public void PepperHit() {
        IsBlind = PepperedEnemy = true;

        HaltEnemy();

        ResetCertainTimer();

        if (EnemyVision) {
            EnemyVision.IsChasing = false;
            EnemyVision.TimerStopVision = 0f;
        }

        IsWalking = IsIdle = false;

        if (Agent) {
            Agent.speed = 0f;
        }

        BlindTimer = 0f;
        IsDying = false;

        PlayClip(Pepper);

        StartCoroutine(PepperedTimer());
    }

    /// <summary>
    /// After 2.5 s, unless the player is dead, jumpscared or the enemy is dying, resumes patrol;
    /// BlindTimer restarts, so IsBlind lasts another 30 s from here.
    /// </summary>
    private IEnumerator PepperedTimer()
    {
        yield return new WaitForSeconds(2.5f);

        if (this.PlayerStatus && !this.PlayerStatus.Killed && !this.PlayerStatus.IsJumpscared && !IsDying)
        {
            MurderNoiseObjs();
            ChooseWaypoint();

            BlindTimer = 0f;
            PepperedEnemy = IsFollowingSound = IsSearching = false;
        }
    }

    private IEnumerator DartProcess()
    {
        yield return new WaitForSeconds(1.7f);

        if (EC) {
            EC.GrandpaDeath(false);
        }
    }

    private IEnumerator FreezeProcess()
    {
        yield return new WaitForSeconds(2.5f);

        if (EC) {
            EC.GrandpaFrozeDeath();
        }
    }

    /// <summary>
    /// Example: a 1 s clip at speed 2 waits 0.5 s; the Max guards against a zero speed. Without a
    /// "shootGun" state the flag clears at once.
    /// </summary>
    private IEnumerator ShotgunFinishShot() {
        if (Anim && Anim["shootGun"] != null) {
            yield return new WaitForSeconds(Anim["shootGun"].length / Mathf.Max(0.0001f, Anim["shootGun"].speed));
        }
        IsShooting = false;
    }

    /// <summary>
    /// External catch trigger with the same player filters as FixedUpdate, but it needs the sight
    /// ray instead of distance, chase or vision.
    /// </summary>
    public void SensorPlayer()
    {
        if (!CaughtPlayer && !PepperedEnemy && !AllyCaught && !IsDying && PlayerTouchedRay &&
            this.PlayerStatus && Player && !(WJ && WJ.IsJumping))
        {
            FallingHolder Holder = Player.GetComponent<FallingHolder>();

            if ((Holder && (Holder.isLanding || Holder.isFalling)) || this.PlayerStatus.HidingUnderThings)
                return;
            CatchPlayer();
        }
    }

    /// <summary>
    /// The CaughtPlayer check makes repeat calls do nothing; disabling the agent routes FixedUpdate
    /// into its caught path until SmackTimer finishes the player.
    /// </summary>
    private void CatchPlayer()
    {
        if (CaughtPlayer) {
            return;
        }
        if (Agent) {
            Agent.speed = 0;
            Agent.enabled = false;
        }
        CaughtPlayer = true;
        this.PlayerStatus.GrandpaCaughtYou();

        MurderNoiseObjs();
        ClearLookAndChase();

        if (PlayerPrefs.GetInt("Textures") == 1 && JumpscareHitNM) {
            JumpscareHitNM.Play();
        }

        if (Ally && Ally.gameObject.activeSelf) {
            Ally.StopAI();
        }

        PlayClip(JumpscarePlayer);

        StartCoroutine(SmackTimer());
    }

    /// <summary>
    /// Only sets flags; music, the bone controller and screen effects follow in the chase branch.
    /// </summary>
    public void ChaseAction()
    {
        IsFollowingSound = false;
        IsChasing = true;
        IsSearching = false;
        ResetCertainTimer();
    }

    /// <summary>
    /// Turns the chase into a search on the spot, handled by the search branch from the next step.
    /// </summary>
    public void StopChase()
    {
        MurderNoiseObjs();
        if (EnemyVision) {
            EnemyVision.IsChasing = false;
        }
        TimerNearNoise = 0;
        ClearLookAndChase();
        IsFollowingSound = IsChasing = false;
        IsSearching = true;
        CurrentTarget = transform.position;
    }

    /// <summary>
    /// Turns only around the vertical axis; with speed 15 and a 0.02 s step, each call covers 0.3
    /// of the remaining angle. A near-zero direction is skipped because LookRotation warns on a
    /// zero vector.
    /// </summary>
    public void LookAtThings(GameObject ThatThing, float RotateSpeed)
    {
        if (!ThatThing) {
            return;
        }

        Vector3 Dir = ThatThing.transform.position - transform.position;

        Dir.y = 0;

        if (Dir.sqrMagnitude > 1e-6f) {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Dir), RotateSpeed * Time.deltaTime);
        }
    }

    public void SpeakEnemy() {
        if (GrannyVoiceSource && VoiceLinesEnemy != null && VoiceLinesEnemy.Length > 0) {
            // Random.Range with ints excludes the upper bound, so every index is valid.
            GrannyVoiceSource.PlayOneShot(VoiceLinesEnemy[UnityEngine.Random.Range(0, VoiceLinesEnemy.Length)]);
        }
    }

    /// <summary>
    /// Destroys every object carrying the noise tag except this one, and does nothing when the tag
    /// is empty.
    /// </summary>
    public void MurderNoiseObjs()
    {
        if (string.IsNullOrEmpty(NoiseObjectTag)) {
            return;
        }

        foreach (GameObject o in GameObject.FindGameObjectsWithTag(NoiseObjectTag)) {
            if (o != gameObject) {
                Destroy(o);
            }
        }
    }

    public void ResetCertainTimer() {
        TimerChoosing = TimerBedCaught = 0;
    }

    /// <summary>
    /// Rerolls until the index differs from the current one; with a single waypoint that one is
    /// reused. State flags change only when the chosen transform exists.
    /// </summary>
    public void ChooseWaypoint()
    {
        if (Waypoints == null || Waypoints.Count == 0) {
            return;
        }

        do {
            WaypointNumb = UnityEngine.Random.Range(0, Waypoints.Count);
        } while (Waypoints.Count > 1 && WaypointNumb == CurrentWaypoint);

        CurrentWaypoint = WaypointNumb;

        if (Waypoints[CurrentWaypoint]) {
            CurrentTarget = Waypoints[CurrentWaypoint].position;
            IsSearching = false;
            IsWalking = true;
            IsIdle = false;
        }
    }

    /// <summary>
    /// The hit sound and KnockDeath come 0.72 s after the catch animation starts.
    /// </summary>
    private IEnumerator SmackTimer()
    {
        yield return new WaitForSeconds(0.72f);
        if (HitSound) {
            HitSound.Play();
        }
        if (this.PlayerStatus) {
            this.PlayerStatus.KnockDeath();
        }
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// A "Shotgun2" pickup arms the shotgun and is destroyed, except while dying.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerClose = true;
        }
        if (other.CompareTag("Shotgun2") && !IsDying)
        {
            if (Shotgun) {
                Shotgun.SetActive(true);
            }
            Destroy(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerClose = false;
        }
    }

    private void UpdateWeaponColliders() {
        SetWeaponCollider(Shotgun);
    }

    /// <summary>
    /// While peppered or dying the weapon's collider is on and it sits on "Item"; otherwise the
    /// collider is off and it sits on "GrannyParent".
    /// </summary>
    private void SetWeaponCollider(GameObject weapon) {
        if (!weapon) {
            return;
        }

        bool on = PepperedEnemy || IsDying;

        Collider c = weapon.GetComponent<Collider>();

        if (c) {
            c.enabled = on;
        }
        weapon.layer = LayerMask.NameToLayer(on ? "Item" : "GrannyParent");
    }

    /// <summary>
    /// Called every step with PlayerHead; it sets the LookAtMotor target when one exists and always
    /// passes the target to BoneLookFallback.
    /// </summary>
    public void SetNewBoneControllerStare(Transform t) {
        if (!BC) {
            return;
        }

        LookAtMotor m = BC.GetMotor<LookAtMotor>();
        if (m != null) {
            m.TargetTransform = t;
        }

        BoneLookFallback.SetTarget(BC, t);
    }
}
