/*
 * Runs a house enemy on a NavMeshAgent as a state machine driven by flags, stepped from
 * FixedUpdate. Each physics step it probes for doors ahead, reacts to objects carrying the noise
 * tag, drops bear traps after a search, and may fire a crossbow or spray. It then runs at most one
 * of the chase, idle, search, follow-sound, walk or dish-washing branches, with that priority
 * order. Public methods such as ChaseAction, StopChase, PepperHit, ShootDart, FrozenEnemy, StopAI
 * and SensorPlayer let other components push it into a state, and coroutines finish timed outcomes
 * such as the knockout hit or death. Start must run first so the difficulty values read from
 * PlayerPrefs are in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using com.ootii.Actors.BoneControllers;
public class AI_Granny : MonoBehaviour
{
    /// <summary>
    /// Door collider being worked on. While IsOpeningDoor is set it is passed back to
    /// EnemyDoorRay.Cast, and it is cleared whenever no door is hit or opening stops.
    /// </summary>
    private Collider workingDoor;
    /// <summary>
    /// Last door this enemy opened or closed, with the Time.time of that move in movedDoorTime. A
    /// "ProcessState" door uses them to avoid holding the enemy for 3 seconds after moving it.
    /// </summary>
    private Collider movedDoor;
    private float movedDoorTime;
    /// <summary>
    /// FixedUpdate stops its step and UpdateSauna skips SetDestination when this is false, because
    /// Unity logs an error when a disabled or off-mesh agent gets a destination.
    /// </summary>
    private bool AgentReady => Agent && Agent.enabled && Agent.isOnNavMesh;
    /// <summary>
    /// A catch by the ally blocks this enemy's own jumpscare and bed catch.
    /// </summary>
    private bool AllyCaught => Ally && Ally.CaughtPlayer;
    private bool ProjectileBusy => UsingWeaponProjectile;
    public AI_Grandpa Ally;
    //Animations
    public Animation Anim;
    public AnimationClip Idle;
    public AnimationClip WalkAnim;
    public AnimationClip JumpscarePlayer;
    public AnimationClip UnderBed;
    public AnimationClip Tranquilized;
    public AnimationClip Search;
    public AnimationClip Pepper;
    public AnimationClip Frozen;
    //Audio
    public AudioSource JumpscareHit;
    public AudioSource JumpscareHitNM;
    public AudioSource JumpscareBed;
    public AudioSource HitSound;
    //Other
    public float DistanceJumpscare = 1.5f;
    public float Walk_Speed = 3f;
    public float Run_Speed = 5f;
    /// <summary>
    /// Walk_Anim and Run_Anim are animation playback speeds passed to PlayClip, not movement
    /// speeds.
    /// </summary>
    public float Walk_Anim = 1.1f;
    public float Run_Anim = 1.2f;
    public NavMeshAgent Agent;
    public Vector3 CurrentTarget;
    /// <summary>
    /// Index into Waypoints. ChooseWaypoint never picks the same index twice in a row when more
    /// than one waypoint exists.
    /// </summary>
    public int CurrentWaypoint;
    public List<Transform> Waypoints;
    public int WaypointNumb;
    public Transform Player;
    public BoneController BC;
    public Transform PlayerHead;
    public PlayerStatus PlayerStatus;
    public WindowJumping WJ;
    public Furniture Furni;
    public bool UnSeenPlayer;
    //AI FSM
    public Eyes_Granny EnemyVision;
    public bool IsInSauna;
    public bool SaunaLocked;
    /// <summary>
    /// TimerInSauna counts time locked in the sauna, and TimerInDangerSauna counts time with
    /// GrannyPresence set. UpdateSauna zeroes both whenever the sauna handle is not in place.
    /// </summary>
    public float TimerInSauna;
    public float TimerInDangerSauna;
    public float TimerSaunaMax = 20f;
    public Transform SaunaPoint;
    public Transform SaunaPoint2;
    public SaunaDeath Sdeath;
    public bool IsDying;
    public GameObject Crossbow;
    public GameObject Spray;
    public GameObject Bats;
    /// <summary>
    /// Set while the UsageProjectile coroutine plays the shot clip. While it is set, chase speed is
    /// zero and no new shot can start.
    /// </summary>
    public bool UsingWeaponProjectile;
    /// <summary>
    /// Counts up while all shot conditions hold and fires at TimerMaxShoot, which Start sets per
    /// difficulty.
    /// </summary>
    public float TimerShoot;
    public float TimerMaxShoot = 3f;
    public bool IsBlind;
    /// <summary>
    /// Counts seconds of blindness. FixedUpdate clears IsBlind once it reaches 30.
    /// </summary>
    public float BlindTimer;
    public GameObject EyeLock;
    public bool PepperedEnemy;
    public GameObject SensorSprayKill;
    public bool CaughtPlayer;
    public bool IsOpeningDoor;
    public bool IsSearching;
    public bool IsAngry;
    public bool IsFollowingSound;
    public bool IsChasing;
    public bool IsWalking;
    public bool IsIdle;
    /// <summary>
    /// Time spent within DistanceFromNav of a noise. After TimerMaxNoise (0.1 s) the enemy switches
    /// from following the sound to searching.
    /// </summary>
    public float TimerNearNoise;
    public float TimerMaxNoise = 0.1f;
    /// <summary>
    /// Idle seconds before ChooseWaypoint picks a new patrol target.
    /// </summary>
    public float TimerMaxNewNav = 5f;
    public float TimerChoosing;
    public float SearchTimer;
    public float MaxSearch = 5f;
    public AudioSource GrannyVoiceSource;
    public AudioClip[] VoiceLinesEnemy;
    public float DistanceFromNav = 2f;
    public float DistanceFromPlayer = 1.5f;
    public bool PlayerClose;
    public float DoorDistance = 4f;
    public float TimerDoorOpening;
    public float TimerMaxDoor = 2f;
    public bool CanOpenClosets;
    /// <summary>
    /// Number of locked-door rattles made so far, from 0 to 3, advanced only by DoorAttempt.
    /// </summary>
    public float LockedDoorAttempts;
    public AudioClip LockedDoor;
    public TeddyHunt TH;
    public GameObject NoiseObj;
    public Transform OpenDoorRay;
    /// <summary>
    /// Any object with this tag pulls the enemy into following the sound. MurderNoiseObjs destroys
    /// every such object except this one.
    /// </summary>
    public string NoiseObjectTag = "noiseobject";
    public BGManager MusicBG;
    public ScreenEffects ScreenEffects;
    //Trapping
    public bool TrapPregnant = true;
    /// <summary>
    /// Trap drop runs in two stages. NeedsToBirthTrap waits TimerAfterSearchTrapMax (6 s), then
    /// PlacingTrap waits TimerMaxTrap (2 s) and spawns the trap, so by default a trap appears 8 s
    /// after a search ends.
    /// </summary>
    public float TimerDropTrap;
    public float TimerMaxTrap = 2f;
    public float TimerAfterSearchTrap;
    public float TimerAfterSearchTrapMax = 6f;
    public GameObject BearTrap;
    public GameObject BearTrapNM;
    public Transform PointTrap;
    public float MaxTraps = 5f;
    /// <summary>
    /// Refilled each step with the activated bear traps. Its length caps new drops at the end of a
    /// search.
    /// </summary>
    public GameObject[] traps;
    public bool PlacingTrap;
    public bool NeedsToBirthTrap;
    /// <summary>
    /// Length of the line-of-sight ray from RayCheckP to the player. PlayerTouchedRay holds whether
    /// its first hit on LayerExP is tagged "Player".
    /// </summary>
    public float DistanceRayPL = 6f;
    public Transform RayCheckP;
    public bool PlayerTouchedRay;
    public LayerMask LayerExP;
    //Bed
    public Transform BedCam1;
    public Transform BedCam2;
    public Transform BedCam3;
    /// <summary>
    /// Seconds spent stopped beside a player hidden in a bed. It must reach MaxBedCaughtTimer in
    /// one unbroken stretch, because FixedUpdate zeroes it whenever the conditions lapse.
    /// </summary>
    public float TimerBedCaught;
    public float MaxBedCaughtTimer = 2.5f;
    /// <summary>
    /// Chase destination used in place of the player while PlayerStatus.HidingUnderThings is set.
    /// </summary>
    public Vector3 PlayerPos;
    public Transform PlayerSpot;
    public EnemyController EC;
    public Paused Pause;
    //Sounds
    public AudioSource FootstepS;
    public LayerMask LayerEx;
    public Vector3 DefaultRaycastDoors;
    public Transform BackyardDoorTransform;
    public bool ChooseWeapon;
    public GameObject DishesDone;
    public AnimationClip WashingDishes;
    public Transform SP_Dishes;
    /// <summary>
    /// Seconds spent at the sink. When the count reaches TimerMaxDishes the enemy leaves for a new
    /// waypoint.
    /// </summary>
    public float TimerWashingDishes;
    public float TimerMaxDishes;
    public bool AtDishes;
    void Start()
    {
        // Stored difficulty is clamped to index the tables. For example, 7 becomes 5, giving
        // Run_Speed 14, and -2 becomes 0, giving 2.5.
        int diff = Mathf.Clamp(PlayerPrefs.GetInt("Diff"), 0, 5);
        Run_Speed = new[] { 2.5f, 3.8f, 5f, 8.5f, 12f, 14f }[diff];
        Run_Anim = new[] { 1.25f, 1.9f, 2.5f, 4.25f, 5f, 5.6f }[diff];
        TimerMaxShoot = new[] { 1.8f, 1.4f, 0.9f, 0.5f, 0.2f, 0.1f }[diff];
        // Difficulty 4 and 5 also shorten the sauna stay to 5 s.
        if (diff >= 4) { DistanceJumpscare = diff == 4 ? 3.5f : 4f; TimerSaunaMax = 5f; }
        // ChooseWeapon makes this setup run once. "GrannyWP" 1 hides the bats and shows the
        // crossbow, 2 shows the spray, and any other value leaves the weapons as placed in the
        // scene.
        if (!ChooseWeapon)
        {
            ChooseWeapon = true;
            int wp = PlayerPrefs.GetInt("GrannyWP");
            if (wp == 1 || wp == 2)
            {
                if (Bats) Bats.SetActive(false);
                if (wp == 1 && Crossbow) Crossbow.SetActive(true);
                if (wp == 2 && Spray) Spray.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Ordered steps: line-of-sight ray, close-range chase trigger, then, while not caught or
    /// dying, doors, noise, traps, sauna, blindness, shooting, the state branch, animation and the
    /// catch check. Look, dish snapping and weapon colliders are updated even after a catch.
    /// </summary>
    void FixedUpdate()
    {
        if (!Player || !PlayerStatus || !Agent) return;
        if (RayCheckP)
        {
            // Aiming the probe at the player each step makes PlayerTouchedRay mean an unobstructed
            // line within DistanceRayPL.
            RayCheckP.LookAt(Player.position);
            PlayerTouchedRay = Physics.Raycast(RayCheckP.position, RayCheckP.forward, out RaycastHit hit, DistanceRayPL, LayerExP) && hit.collider.CompareTag("Player");
        }
        // Starts a chase when the player is inside the trigger and visible on the ray, unless the
        // enemy is blind, the player hides from house enemies, or EnemyVision's SC reports
        // Entered_SC.
        if (PlayerClose && PlayerTouchedRay && !IsBlind && !IsChasing && !PlayerStatus.HidingFromHouseEnemy && (!EnemyVision || !EnemyVision.SC || !EnemyVision.SC.Entered_SC)) ChaseAction();
        if (!CaughtPlayer && !IsDying)
        {
            if (!AgentReady) return;
            CheckDoors();
            // Once the door check no longer holds the enemy, the remembered door is dropped so the
            // next Cast is not steered toward it.
            if (!IsOpeningDoor) workingDoor = null;
            traps = GameObject.FindGameObjectsWithTag("BearTrapActivated");
            // Points the head-look motor at the player's head each step.
            if (BC) { var look = BC.GetMotor<LookAtMotor>(); if (look != null) look.TargetTransform = PlayerHead; BoneLookFallback.SetTarget(BC, PlayerHead); }
            GameObject noisyPlace = GameObject.FindGameObjectWithTag(NoiseObjectTag);
            // A noise overrides walking, idling and searching, but never a chase, anger or pepper.
            // It is re-applied every step while any tagged object exists.
            if (noisyPlace && !IsChasing && !IsAngry && !PepperedEnemy) { NoiseObj = noisyPlace; IsFollowingSound = true; IsWalking = IsIdle = IsSearching = false; ResetCertainTimer(); }
            if (NeedsToBirthTrap) { TimerAfterSearchTrap += Time.deltaTime; if (TimerAfterSearchTrap >= TimerAfterSearchTrapMax) { PlacingTrap = true; NeedsToBirthTrap = false; TimerAfterSearchTrap = 0f; } }
            else TimerAfterSearchTrap = 0f;
            if (PlacingTrap)
            {
                TimerDropTrap += Time.deltaTime;
                if (TimerDropTrap >= TimerMaxTrap)
                {
                    // "Textures" set to 1 selects the NM trap prefab, matching the jumpscare audio
                    // choice in CatchPlayer.
                    GameObject trap = PlayerPrefs.GetInt("Textures") == 1 ? BearTrapNM : BearTrap;
                    if (trap && PointTrap) Instantiate(trap, PointTrap.position, PointTrap.rotation);
                    PlacingTrap = false; TimerDropTrap = 0f;
                }
            }
            else TimerDropTrap = 0f;
            // While IsAngry is set, a chase is restarted whenever it ends, unless the enemy is
            // peppered.
            if (IsAngry && !PepperedEnemy && !IsChasing) ChaseAction();
            // Footsteps fade while the enemy pauses to place a trap or open a door, and snap back
            // to full volume otherwise. AudioSource keeps volume at or above 0.
            if (FootstepS) FootstepS.volume = PlacingTrap || IsOpeningDoor ? FootstepS.volume - 1.5f * Time.deltaTime : 1f;
            UpdateSauna();
            // UpdateSauna can call EC.GrannyDeath, so the step stops here if the enemy is now
            // dying or its object was deactivated.
            if (IsDying || !gameObject.activeInHierarchy) return;
            if (SensorSprayKill) SensorSprayKill.SetActive(IsBlind);
            // Blindness always wears off after 30 s, for example at about 1500 steps with Unity's
            // default 0.02 s fixed step.
            if (!IsBlind) BlindTimer = 0; else { BlindTimer += Time.deltaTime; if (BlindTimer >= 30f) { IsBlind = false; BlindTimer = 0; } }
            if (EyeLock) EyeLock.SetActive(IsBlind);
            FallingHolder playerFall = Player.GetComponent<FallingHolder>();
            bool playerFalling = playerFall && (playerFall.isLanding || playerFall.isFalling);
            // Shots need an active crossbow or spray, a chase with the player in sight, and no
            // shot in progress. The player must not be falling, landing or hiding under things.
            // The spray is held back while ScreenEffects already reports the player blinded.
            if ((Crossbow && Crossbow.activeSelf || Spray && Spray.activeSelf) && (!Spray || !Spray.activeSelf || !ScreenEffects || !ScreenEffects.Blinded) && !UsingWeaponProjectile && EnemyVision && EnemyVision.Seeing && IsChasing && !playerFalling && !PlayerStatus.HidingUnderThings)
            {
                TimerShoot += Time.deltaTime;
                if (TimerShoot >= TimerMaxShoot) { TimerShoot = 0; UsingWeaponProjectile = true; StartCoroutine(UsageProjectile()); }
            }
            if (IsChasing)
            {
                if (ScreenEffects) ScreenEffects.NormalSee = true;
                // A PlayerSpot transform, when assigned, is chased instead of the player's own
                // position.
                CurrentTarget = PlayerSpot ? PlayerSpot.position : Player.position;
                if (EnemyVision && EnemyVision.IsChasing) { if (MusicBG) MusicBG.GrannyHunting = true; if (BC) BC.enabled = true; }
                IsWalking = IsIdle = IsFollowingSound = false;
                Agent.SetDestination(PlayerStatus.HidingUnderThings ? PlayerPos : CurrentTarget);
                // A squared speed under 1e-10 is treated as standing still.
                bool noVelocity = Agent.velocity.sqrMagnitude < 0.0000000001f;
                // When chasing a player it has not seen, the enemy may stall within 2.5 m of its
                // destination, or within 4.5 m if the agent is stopped. It then sets
                // EnemyVision.TimerStopVision to 100.
                if (UnSeenPlayer && !IsAngry && EnemyVision && !EnemyVision.PlayerSpotted && noVelocity && !IsOpeningDoor) if (Vector3.Distance(transform.position, Agent.destination) <= (Agent.isStopped ? 4.5f : 2.5f)) EnemyVision.TimerStopVision = 100f;
                // Hiding spots are only checked while the enemy stands within 2.5 m of the player
                // and is angry or has spotted them. Otherwise the bed timer restarts.
                if ((IsAngry || EnemyVision && EnemyVision.PlayerSpotted) && noVelocity && Vector3.Distance(transform.position, Player.position) <= 2.5f) CheckHidingPlayer(); else TimerBedCaught = 0f;
                // After a catch the branch only keeps facing the target, and speed and noise
                // handling are skipped.
                if (CaughtPlayer) { UpdateCaughtLook(); UpdateWeaponColliders(); return; }
                Agent.speed = IsOpeningDoor || SaunaLocked || ProjectileBusy ? 0f : Run_Speed;
                MurderNoiseObjs();
                TimerNearNoise = 0f;
                AtDishes = false;
            }
            else if (IsIdle && !IsAngry)
            {
                // Idle lasts TimerMaxNewNav seconds, then the enemy picks a waypoint.
                TimerChoosing += Time.deltaTime;
                PlayClip(Idle);
                if (TimerChoosing >= TimerMaxNewNav) { TimerChoosing = 0f; ChooseWaypoint(); AtDishes = false; }
            }
            else if (IsSearching && !IsAngry)
            {
                // Speed is zeroed first, and the search timer only runs once the agent has slowed
                // to a standstill.
                Agent.speed = 0f;
                if (Agent.velocity.sqrMagnitude < 0.0000000001f)
                {
                    SearchTimer += Time.deltaTime;
                    TimerNearNoise = 0f;
                    PlayClip(Search);
                    if (SearchTimer >= MaxSearch)
                    {
                        SearchTimer = 0f; IsSearching = false;
                        // A trap is queued only while fewer activated traps exist than the cap: 15
                        // on difficulty 5, otherwise 5.
                        if (TrapPregnant && traps.Length < (PlayerPrefs.GetInt("Diff") == 5 ? 15 : 5)) NeedsToBirthTrap = true;
                        if (Furni) Furni.CleanUp();
                        SpeakEnemy();
                        ChooseWaypoint();
                        AtDishes = false;
                    }
                }
            }
            else if (IsFollowingSound && !IsAngry && !PepperedEnemy)
            {
                IsWalking = false;
                if (NoiseObj) CurrentTarget = NoiseObj.transform.position;
                Agent.SetDestination(CurrentTarget);
                Agent.speed = IsOpeningDoor || SaunaLocked ? 0f : Run_Speed;
                // With the default values, arriving within 2 m of the noise and staying there for
                // 0.1 s turns the chase of a sound into a search and clears all noise objects.
                if (Vector3.Distance(transform.position, Agent.destination) <= DistanceFromNav)
                {
                    TimerNearNoise += Time.deltaTime;
                    if (TimerNearNoise >= TimerMaxNoise) { IsFollowingSound = false; IsSearching = true; MurderNoiseObjs(); }
                }
                else TimerNearNoise = 0f;
                AtDishes = false;
            }
            else if (IsWalking && !IsFollowingSound && !IsAngry)
            {
                // Walking halts while a door is being opened or a trap placed.
                Agent.speed = IsOpeningDoor || PlacingTrap ? 0f : Walk_Speed;
                PlayClip(WalkAnim, Walk_Anim);
                Agent.SetDestination(CurrentTarget);
                if (Vector3.Distance(transform.position, Agent.destination) <= DistanceFromNav)
                {
                    // Any missing list, index or entry gives an empty name, so the enemy simply
                    // goes idle at the waypoint.
                    string waypointName = Waypoints != null && CurrentWaypoint >= 0 && CurrentWaypoint < Waypoints.Count && Waypoints[CurrentWaypoint] ? Waypoints[CurrentWaypoint].name : "";
                    IsWalking = false;
                    // Reaching the waypoint named "Nav1" while able to see snaps the enemy onto
                    // the sink spot instead of idling.
                    if (waypointName == "Nav1" && !IsBlind && SP_Dishes)
                    {
                        TimerWashingDishes = 0f;
                        AtDishes = true;
                        transform.SetPositionAndRotation(SP_Dishes.position, SP_Dishes.rotation);
                    }
                    else { IsIdle = true; AtDishes = false; }
                }
            }
            else if (AtDishes && !IsChasing && !IsFollowingSound && !IsSearching)
            {
                // Dish washing keeps the agent still and lasts TimerMaxDishes seconds before a new
                // waypoint is chosen.
                Agent.speed = 0f;
                PlayClip(WashingDishes);
                TimerWashingDishes += Time.deltaTime;
                if (TimerWashingDishes >= TimerMaxDishes) { TimerWashingDishes = 0f; AtDishes = false; ChooseWaypoint(); }
            }
            if (!gameObject.activeInHierarchy) return;
            if (!PepperedEnemy)
            {
                // Animation follows actual agent velocity rather than the state flags. A moving
                // enemy plays the walk clip at the walk or run speed, or turns to face the player
                // while shooting.
                if (Agent.velocity.sqrMagnitude >= 0.0000000001f)
                {
                    if (ProjectileBusy) LookAtThings(Player.gameObject, 15f);
                    else PlayClip(WalkAnim, IsWalking && !PlacingTrap ? Walk_Anim : Run_Anim);
                }
                else if (!AtDishes)
                {
                    if (IsSearching) PlayClip(Search);
                    else if (!ProjectileBusy) PlayClip(Idle);
                    // While GrannyPresence is set in the sauna, the enemy turns toward SaunaPoint;
                    // otherwise a standing chaser or shooter faces the player or bed camera.
                    if (Sdeath && Sdeath.GrannyPresence && SaunaPoint) LookAtThings(SaunaPoint.gameObject, 15f);
                    else if (IsChasing || ProjectileBusy) UpdateCaughtLook();
                }
            }
            // The jumpscare range catch needs the player in sight, no ally catch, no shot in
            // progress, and the player not jumping a window, falling or hiding under things.
            if (Vector3.Distance(transform.position, Player.position) <= DistanceJumpscare && IsChasing && !AllyCaught && !ProjectileBusy && (!WJ || !WJ.IsJumping) && !playerFalling && !PlayerStatus.HidingUnderThings && EnemyVision && EnemyVision.Seeing) CatchPlayer();
        }
        if (CaughtPlayer) UpdateCaughtLook();
        if (DishesDone) DishesDone.SetActive(AtDishes);
        // Holds the enemy exactly on the sink spot every step while washing dishes.
        if (AtDishes && SP_Dishes) transform.SetPositionAndRotation(SP_Dishes.position, SP_Dishes.rotation);
        UpdateWeaponColliders();
    }
    /// <summary>
    /// Skips quietly when the clip is absent from the Animation component. Setting speed before
    /// CrossFade lets the same clip be called every step at a new rate.
    /// </summary>
    void PlayClip(AnimationClip clip, float speed = 1f)
    {
        if (!Anim || !clip || Anim[clip.name] == null) return;
        Anim[clip.name].speed = speed;
        Anim.CrossFade(clip.name);
    }
    void UpdateSauna()
    {
        // Only a locked sauna, meaning the handle is in place with the enemy inside, runs the
        // timers; any other case resets them.
        if (!IsInSauna || !Sdeath || !Sdeath.Sauna || !Sdeath.Sauna.PutHandle) { TimerInSauna = TimerInDangerSauna = 0f; return; }
        TimerInSauna += Time.deltaTime;
        // GrannyPresence forces a chase, and 13.5 s of it ends in EC.GrannyDeath.
        if (Sdeath.GrannyPresence)
        {
            if (!IsChasing) ChaseAction();
            TimerInDangerSauna += Time.deltaTime;
            if (TimerInDangerSauna >= 13.5f && EC) { EC.GrannyDeath(false); return; }
        }
        // After TimerSaunaMax (20 s, or 5 s on hard difficulties) the enemy heads to SaunaPoint2.
        // There CheckDoors takes over with the handle-rattling branch.
        if (TimerInSauna >= TimerSaunaMax && SaunaPoint2) { CurrentTarget = SaunaPoint2.position; if (AgentReady) Agent.SetDestination(CurrentTarget); }
    }
    /// <summary>
    /// Doors are recognised only by GameObject name. Each name picks a wait time and an action on
    /// the component found on the hit collider.
    /// </summary>
    void CheckDoors()
    {
        // When no door is hit, every door counter resets and the agent is released.
        if (!EnemyDoorRay.Cast(OpenDoorRay, Agent, DoorDistance, LayerEx, out RaycastHit hit, IsOpeningDoor ? workingDoor : null))
        {
            workingDoor = null;
            TimerDoorOpening = LockedDoorAttempts = 0f; IsOpeningDoor = false; Agent.isStopped = false;
            return;
        }
        workingDoor = hit.collider;
        string doorName = hit.collider.gameObject.name;
        if (doorName == "ProcessState" && hit.collider.GetComponent<AnimatedStuff>())
        {
            // An animated "ProcessState" door holds the enemy unless it moved that same door under
            // 3 s ago. In that case the name matches nothing below, so the final branch releases
            // it.
            if (hit.collider != movedDoor || Time.time - movedDoorTime >= 3f) { IsOpeningDoor = true; return; }
        }
        bool closetDoor = doorName == "GarderobDoor" || doorName == "MetalLockerDoor";
        bool forwardDoor = doorName == "Innerdoor" || doorName == "SmallDoor" || doorName == "MeatDoor" || doorName == "OldHouseWoodenDoor" || doorName == "OuthouseDoor" || doorName == "StealDoor" || (closetDoor && CanOpenClosets);
        bool closeDoor = doorName == "Motorhuv2" || doorName == "ClosetDoorR2" || doorName == "ClosetDoorL2";
        if (forwardDoor || closeDoor)
        {
            // Wait before acting: 0.1 s for doors this enemy closes, 1 s for closets (with the
            // agent stopped), 2 s for other doors. The timer restarts after each open or close.
            IsOpeningDoor = true; TimerMaxDoor = closeDoor ? 0.1f : closetDoor ? 1 : 2; LockedDoorAttempts = 0f; TimerDoorOpening += Time.deltaTime; if (closetDoor) Agent.isStopped = true;
            if (TimerDoorOpening >= TimerMaxDoor)
            {
                AnimatedStuff animStuff = hit.collider.GetComponent<AnimatedStuff>();
                if (animStuff) { if (closeDoor) animStuff.CloseAction(); else animStuff.OpenAction(); movedDoor = hit.collider; movedDoorTime = Time.time; }
                TimerDoorOpening = 0f;
            }
        }
        else if (doorName == "BastuDoor")
        {
            Sauna sauna = hit.collider.GetComponent<Sauna>();
            // An unlocked closed sauna door is opened after 2 s of pushing.
            if (sauna && sauna.Closed && !sauna.PutHandle) { IsOpeningDoor = true; TimerMaxDoor = 2f; LockedDoorAttempts = 0f; TimerDoorOpening += Time.deltaTime; if (TimerDoorOpening >= TimerMaxDoor) { sauna.OpenDoor(); TimerDoorOpening = 0f; } }
            else if (sauna && sauna.PutHandle && IsInSauna && TimerInSauna >= TimerSaunaMax)
            {
                IsOpeningDoor = true; TimerMaxDoor = 2f; TimerDoorOpening += Time.deltaTime;
                // Three rattles at 0.4, 0.8 and 1.2 s. Once 2 s have passed with all three used, the
                // handle is removed.
                if (DoorAttempt(0.4f)) { Animation doorAnim = hit.collider.GetComponent<Animation>(); if (doorAnim) doorAnim.Play("InnerdoorLocked_0"); AudioSource doorSource = hit.collider.GetComponentInParent<AudioSource>(); if (doorSource) doorSource.PlayOneShot(sauna.DoorLocked); }
                else if (TimerDoorOpening > 2f && LockedDoorAttempts == 3f) { sauna.RemoveHandle(); LockedDoorAttempts = 0f; }
            }
            else { Agent.isStopped = closetDoor && IsChasing; IsOpeningDoor = false; TimerDoorOpening = 0f; }
        }
        else if (doorName == "prisonDoor")
        {
            PrisondoorGranny prison = hit.collider.GetComponent<PrisondoorGranny>();
            // A locked prison door is rattled at 0.4, 0.8 and 1.2 s, then smacked once 2 s have
            // passed.
            if (prison && prison.PCT && prison.PCT.Locked && !prison.PCT.StoppedStuff)
            {
                IsOpeningDoor = true; TimerMaxDoor = 2f; TimerDoorOpening += Time.deltaTime;
                if (DoorAttempt(0.4f)) prison.GrannyAttempts(); else if (TimerDoorOpening > 2f && LockedDoorAttempts == 3f) { prison.GrannySmackDoor(); LockedDoorAttempts = 0f; }
                Agent.isStopped = false;
            }
            else { Agent.isStopped = closetDoor && IsChasing; IsOpeningDoor = false; TimerDoorOpening = 0f; }
        }
        else if (doorName == "InnerdoorVind" || doorName == "Backdoor")
        {
            // Attic and back doors rattle at 0.8, 1.6 and 2.4 s and open after 4.3 s, with the
            // agent held still throughout.
            IsOpeningDoor = true; TimerMaxDoor = 2f; TimerDoorOpening += Time.deltaTime;
            AtticDoorManage attic = hit.collider.GetComponent<AtticDoorManage>(); BackdoorManage door = hit.collider.GetComponent<BackdoorManage>();
            if (DoorAttempt(0.8f)) { if (attic) attic.LockedAttempt(); if (door) door.LockedAttempt(); }
            else if (TimerDoorOpening > 4.3f && LockedDoorAttempts == 3f) { LockedDoorAttempts = 0f; if (attic) attic.OpenDoor(); if (door) door.OpenDoor(); }
            Agent.isStopped = true;
        }
        else { Agent.isStopped = closetDoor && IsChasing; IsOpeningDoor = false; TimerDoorOpening = 0f; }
    }
    /// <summary>
    /// Returns true once per threshold, up to three times. With an interval of 0.4, attempts fire
    /// as TimerDoorOpening passes 0.4, 0.8 and 1.2. Callers test the give-up condition only when
    /// this returns false.
    /// </summary>
    bool DoorAttempt(float interval)
    {
        if (LockedDoorAttempts < 3f && TimerDoorOpening > interval * (LockedDoorAttempts + 1f)) { LockedDoorAttempts++; return true; }
        return false;
    }
    void CheckHidingPlayer()
    {
        // Coffin and car hiding spots (the car only while not moving) are emptied at once. Bed
        // hiding needs MaxBedCaughtTimer seconds.
        if (PlayerStatus.InCoffinAttic && PlayerStatus.CoffinHide1) { PlayerStatus.CoffinHide1.GetOutM(); return; }
        if (PlayerStatus.InCoffinBackyard && PlayerStatus.CoffinHide2) { PlayerStatus.CoffinHide2.GetOutM(); return; }
        if (PlayerStatus.InCar && PlayerStatus.CarHide && PlayerStatus.CarHide.CarShit && !PlayerStatus.CarHide.CarShit.CarMoving) { PlayerStatus.CarHide.GetOutM(); return; }
        // A bed catch sets CaughtPlayer directly rather than calling CatchPlayer, so no smack
        // coroutine runs. It also drops the agent's base offset to 0 and stops the ally.
        if (PlayerStatus.InBed1 || PlayerStatus.InBed2 || PlayerStatus.InBed3) { TimerBedCaught += Time.deltaTime; if (TimerBedCaught >= MaxBedCaughtTimer && !AllyCaught) { IsChasing = false; TimerBedCaught = 0f; Agent.baseOffset = 0f; ClearLookAndChase(); PlayerStatus.GrannyCaughtYouBed(); if (JumpscareBed) JumpscareBed.Play(); if (Anim && UnderBed) Anim.Play(UnderBed.name); CaughtPlayer = true; if (Ally) Ally.StopAI(); } }
    }
    void UpdateCaughtLook()
    {
        // Bed cameras take priority over the player as the facing target.
        Transform caughtLook = PlayerStatus.InBed1 ? BedCam1 : PlayerStatus.InBed2 ? BedCam2 : PlayerStatus.InBed3 ? BedCam3 : Player;
        if (caughtLook) LookAtThings(caughtLook.gameObject, 15f);
    }
    /// <summary>
    /// Turns off bone look, hunting music and the chase screen effect together.
    /// </summary>
    void ClearLookAndChase()
    {
        if (BC) BC.enabled = false;
        if (MusicBG) MusicBG.GrannyHunting = false;
        if (ScreenEffects) ScreenEffects.NormalSee = false;
    }
    /// <summary>
    /// Shared reset used by the halt, death, freeze and pepper paths. It does not touch the agent
    /// or IsDying.
    /// </summary>
    void HaltEnemy()
    {
        MurderNoiseObjs(); TimerNearNoise = 0f; ClearLookAndChase(); IsChasing = IsSearching = false; CurrentTarget = transform.position; UsingWeaponProjectile = false; AtDishes = false;
    }
    public void DeadDisable()
    {
        HaltEnemy(); if (EnemyVision) EnemyVision.IsChasing = false; if (Agent) Agent.enabled = false; PepperedEnemy = false; IsDying = true;
    }
    /// <summary>
    /// CaughtPlayer is set so FixedUpdate skips all behaviour. ResetAIDecision is the call that
    /// undoes this.
    /// </summary>
    public void StopAI()
    {
        HaltEnemy(); if (Agent) Agent.enabled = false; PlayClip(Idle); if (EnemyVision) EnemyVision.enabled = false; CaughtPlayer = true; IsDying = false;
    }
    public void ResetAIDecision()
    {
        MurderNoiseObjs(); if (Agent) Agent.enabled = true; TimerNearNoise = 0f; PlayClip(Idle); if (EnemyVision) EnemyVision.enabled = true; CaughtPlayer = IsDying = false;
    }
    /// <summary>
    /// Death follows 1.7 s later through EC.GrannyDeath.
    /// </summary>
    public void ShootDart()
    {
        HaltEnemy(); if (Agent) Agent.enabled = false; IsDying = true; PlayClip(Tranquilized); StartCoroutine(DartProcess());
    }
    /// <summary>
    /// Frozen death follows 2.5 s later through EC.GrannyFrozeDeath.
    /// </summary>
    public void FrozenEnemy()
    {
        HaltEnemy(); if (Agent) Agent.enabled = false; IsDying = true; PlayClip(Frozen); StartCoroutine(FreezeProcess());
    }
    public void PepperHit()
    {
        // Pepper blinds the enemy for the 30 s BlindTimer, stops it in place, and schedules a
        // return to patrol.
        IsBlind = PepperedEnemy = true; HaltEnemy(); ResetCertainTimer(); if (EnemyVision) { EnemyVision.IsChasing = false; EnemyVision.TimerStopVision = 0f; }
        IsWalking = IsIdle = false; if (Agent) Agent.speed = 0f; BlindTimer = 0f; IsDying = false; PlayClip(Pepper); StartCoroutine(PepperedTimer());
    }
    IEnumerator PepperedTimer()
    {
        // The return to patrol happens only if the player is still alive, not mid-jumpscare, and
        // the enemy is not dying.
        yield return new WaitForSeconds(2.5f); if (PlayerStatus && !PlayerStatus.Killed && !PlayerStatus.IsJumpscared && !IsDying) { MurderNoiseObjs(); ChooseWaypoint(); BlindTimer = 0f; PepperedEnemy = IsFollowingSound = IsSearching = false; }
    }
    IEnumerator DartProcess()
    {
        yield return new WaitForSeconds(1.7f); if (EC) EC.GrannyDeath(false);
    }
    IEnumerator FreezeProcess()
    {
        yield return new WaitForSeconds(2.5f); if (EC) EC.GrannyFrozeDeath();
    }
    IEnumerator UsageProjectile()
    {
        string clipName = Crossbow && Crossbow.activeSelf ? "ShootDart" : "UsePepperSpray";
        // The wait equals clip length divided by speed, so a 1.2 s clip at speed 2 waits 0.6 s.
        // The Max keeps a zero speed from dividing by zero. A missing clip clears the flag at
        // once.
        if (Anim && Anim[clipName] != null)
        {
            Anim.CrossFade(clipName);
            yield return new WaitForSeconds(Anim[clipName].length / Mathf.Max(0.0001f, Anim[clipName].speed));
        }
        UsingWeaponProjectile = false;
    }
    public void SensorPlayer()
    {
        // Catches the player through the sensor only when line of sight holds and nothing else has
        // ended or blocked the encounter.
        if (CaughtPlayer || PepperedEnemy || AllyCaught || IsDying || !PlayerTouchedRay || !PlayerStatus || !Player || (WJ && WJ.IsJumping)) return;
        FallingHolder fall = Player.GetComponent<FallingHolder>();
        if ((fall && (fall.isLanding || fall.isFalling)) || PlayerStatus.HidingUnderThings) return;
        CatchPlayer();
    }
    void CatchPlayer()
    {
        // Repeated calls do nothing after the first catch.
        if (CaughtPlayer) return;
        if (Agent) { Agent.speed = 0f; Agent.enabled = false; }
        CaughtPlayer = true;
        PlayerStatus.GrannyCaughtYou();
        MurderNoiseObjs();
        ClearLookAndChase();
        if (JumpscareHit) JumpscareHit.Play();
        if (PlayerPrefs.GetInt("Textures") == 1 && JumpscareHitNM) JumpscareHitNM.Play();
        if (Ally && Ally.gameObject.activeSelf) Ally.StopAI();
        PlayClip(JumpscarePlayer);
        // The hit sound and KnockDeath follow 0.72 s into the jumpscare.
        StartCoroutine(SmackTimer());
        AtDishes = false;
    }
    public void ChaseAction()
    {
        // Clears the idle and bed timers so they restart after the chase.
        IsFollowingSound = false; IsChasing = true; IsSearching = false; ResetCertainTimer();
    }
    public void StopChase()
    {
        MurderNoiseObjs(); if (EnemyVision) EnemyVision.IsChasing = false; TimerNearNoise = 0f; ClearLookAndChase();
        // Drops straight into searching on the spot after the chase.
        IsFollowingSound = IsChasing = false; IsSearching = true; CurrentTarget = transform.position;
    }
    public void LookAtThings(GameObject ThatThing, float RotateSpeed)
    {
        if (!ThatThing) return;
        // Only yaw is turned, because height is removed. The zero-length guard avoids LookRotation
        // on a zero vector. At speed 15 and a 0.02 s step, each call closes 30% of the remaining
        // angle.
        Vector3 lookDirection = ThatThing.transform.position - transform.position; lookDirection.y = 0f;
        if (lookDirection.sqrMagnitude > 0.000001f) transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookDirection), RotateSpeed * Time.deltaTime);
    }
    public void SpeakEnemy()
    {
        // Integer Random.Range excludes its upper bound, so any line in the array can play.
        if (GrannyVoiceSource && VoiceLinesEnemy != null && VoiceLinesEnemy.Length > 0) GrannyVoiceSource.PlayOneShot(VoiceLinesEnemy[UnityEngine.Random.Range(0, VoiceLinesEnemy.Length)]);
    }
    public void MurderNoiseObjs()
    {
        if (!string.IsNullOrEmpty(NoiseObjectTag)) foreach (GameObject noiseObj in GameObject.FindGameObjectsWithTag(NoiseObjectTag)) if (noiseObj != gameObject) Destroy(noiseObj);
    }
    public void ResetCertainTimer() { TimerChoosing = TimerBedCaught = 0f; }
    /// <summary>
    /// Re-rolls until the index differs from the current one. A single waypoint ends the loop at
    /// once, and a null entry leaves the state flags unchanged.
    /// </summary>
    public void ChooseWaypoint()
    {
        if (Waypoints == null || Waypoints.Count == 0) return;
        do { WaypointNumb = UnityEngine.Random.Range(0, Waypoints.Count); } while (Waypoints.Count > 1 && WaypointNumb == CurrentWaypoint);
        CurrentWaypoint = WaypointNumb; if (Waypoints[CurrentWaypoint]) { CurrentTarget = Waypoints[CurrentWaypoint].position; IsSearching = false; IsWalking = true; IsIdle = false; }
    }
    IEnumerator SmackTimer()
    {
        yield return new WaitForSeconds(0.72f); if (HitSound) HitSound.Play(); if (PlayerStatus) PlayerStatus.KnockDeath(); yield return new WaitForSeconds(0.3f);
    }
    /// <summary>
    /// PlayerClose follows the player entering and leaving this enemy's trigger collider.
    /// </summary>
    void OnTriggerStay(Collider other) { if (other.CompareTag("Player")) PlayerClose = true; }
    void OnTriggerExit(Collider other) { if (other.CompareTag("Player")) PlayerClose = false; }
    void UpdateWeaponColliders() { SetWeaponCollider(Crossbow); SetWeaponCollider(Spray); }
    void SetWeaponCollider(GameObject weapon)
    {
        if (!weapon) return;
        // A weapon becomes a solid "Item" only while the enemy is peppered or dying. Otherwise its
        // collider is off and it sits on the "GrannyParent" layer.
        bool on = PepperedEnemy || IsDying;
        Collider col = weapon.GetComponent<Collider>();
        if (col) col.enabled = on;
        weapon.layer = LayerMask.NameToLayer(on ? "Item" : "GrannyParent");
    }
}
