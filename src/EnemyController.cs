/*
 * Runs the two main enemies through a defeat-and-return cycle. A defeat method spawns a ragdoll or
 * frozen doll, hides the live enemy, sets its killed flag and takes respawn and body times from
 * difficulty tables. Update counts that flag's timer up and calls the matching spawn method, which
 * resets the AI state, teleports the enemy with its NavMeshAgent off and restarts its patrol. The
 * killed flags, the timers and the PlayerPrefs keys "Diff", "Granny" and "Grandpa" are the state
 * these paths share. A second timer in Update wakes Grandpa from bed sleep, and the other public
 * methods are one-shot handlers built on null-tolerant helpers.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.AI;

// Enemy controller: spawning, defeat and recovery of Granny and Grandpa, Slendrina's spawn, the Mom
// crawl and the interactions with the sauna and the teddy hunt.
public class EnemyController : MonoBehaviour
{
    public GameObject GrannyStuff;
    public GameObject GrandpaStuff;
    public GameObject Grandpa;
    public GameObject Granny;
    public GameObject Slendrina;
    // Mom transformation parts.
    public GameObject MomCrawl;
    public GameObject MomBody;
    public GameObject MomSpider;
    public Transform PositionSpawnMom;
    public GameObject MomPutDownSound;
    public GameObject ActivateTriggers;
    public Transform MomSpiderPosSend;
    public FallingHolder FallingHolder;
    /// <summary>
    /// Set by MomFreed when the Mom is put down.
    /// </summary>
    public bool PutDownMom = false;
    /// <summary>
    /// Set by both MomShoot and MomFroze; once it is true, CrawlFaster does nothing.
    /// </summary>
    public bool MomKilled = false;
    public GameObject DollFreezeMom;
    public GameObject MomFullBody;
    public GameObject SpiderKey;
    public HE_Spawn SpawnCheck;
    // Spawn spots, picked by the current floor.
    public Transform Pos1Granny;
    public Transform Pos2Granny;
    public Transform Pos3Granny;
    public Transform Pos4Granny;
    public Transform Pos1Grandpa;
    public Transform Pos2Grandpa;
    public Transform Pos3Grandpa;
    public Transform Pos4Grandpa;
    public Transform SlendrinaStartPos;
    public bool GrannyKilled = false;
    /// <summary>
    /// Counts seconds since Granny's defeat; Update zeroes it whenever GrannyKilled is false.
    /// </summary>
    public float TimerGrannyRecover = 0f;
    /// <summary>
    /// This is only a starting value: every defeat overwrites it from the Recovery table, and
    /// Update respawns Granny once the timer reaches it.
    /// </summary>
    public float MaxTimerRecoverGranny = 60f;
    public TMP_Text GrannyGoneText;
    public bool GrandpaKilled = false;
    /// <summary>
    /// Works like the Granny timer, for Grandpa.
    /// </summary>
    public float TimerGrandpaRecover = 0f;
    public float MaxTimerRecoverGrandpa = 60f;
    public TMP_Text GrandpaGoneText;
    public Transform RagdollPSGranny;
    public GameObject RagdollGranny;
    public GameObject GrannyFreezeDoll;
    public Transform RagdollPSGrandpa;
    public Transform RagdollPSGrandpaBed;
    public GameObject RagdollGrandpa;
    public GameObject GrandpaFreezeDoll;
    public GameObject GrandpaBed;
    public GameObject ShotgunGrandpaBed;
    /// <summary>
    /// Seconds Grandpa has spent in bed; it grows only while GrandpaBed is active, and Update wakes
    /// him at MaxBedSleep.
    /// </summary>
    public float TimerInBed = 0f;
    public float MaxBedSleep = 30f;
    public GameObject ShotgunGrandpa;
    public TeddyHunt TH;
    public SaunaDeath SDeath;
    public GameObject N1;
    public GameObject N2;
    public EnemyFootstep EF1;
    public EnemyFootstep EF2;
    public GameObject CanePBed;
    public Escapes ES;
    public Transform Bedroom1Spot;
    public Transform Bedroom2Spot;
    public Transform Bedroom3Spot;
    public Transform CouchSpot;
    public Transform ShotgunBedSpot_1;
    public Transform ShotgunBedSpot_2;
    public Transform ShotgunBedSpot_3;
    public Transform ShotgunCouchSpot;
    public AudioSource MomRoarDeath;
    public WeightController WC;
    public GameObject PepperHand;
    public GameObject CrossbowHand;
    // Speedrun spawn-spot override.
    public float spawnSelected = 0;
    /// <summary>
    /// Consumed by the next spawn: SpawnPoint clears it whether or not the index was valid.
    /// </summary>
    public bool speedrunAdditionSpawnOn = false;

    private void Start()
    {
        // Granny's props are hidden only when the "Granny" preference is 0 and difficulty is below
        // 3; a missing key counts as 1, so by default they stay.
        if (PlayerPrefs.GetInt("Granny", 1) == 0 && PlayerPrefs.GetInt("Diff", 1) < 3)
        {
            Active(GrannyStuff, false);
        }

        // A missing "Grandpa" key counts as 0, so Grandpa's props are hidden unless the preference
        // is set.
        if (PlayerPrefs.GetInt("Grandpa", 0) == 0)
        {
            Active(GrandpaStuff, false);
        }

        // Both enemies begin inactive; they only appear through SpawnGranny, SpawnGrandpa or
        // Grandpa waking from bed.
        Active(Grandpa, false);
        Active(Granny, false);
        Active(MomCrawl, false);
        Active(MomSpider, false);

        if (MomSpider != null && MomSpiderPosSend != null)
        {
            MomSpider.transform.position = MomSpiderPosSend.position;
        }

        if (MomBody != null && PositionSpawnMom != null)
        {
            MomBody.transform.localPosition = PositionSpawnMom.localPosition;
        }

        // The bed cane shows only for preference value 1; value 2 is handled in SpawnGrandpa
        // instead.
        if (PlayerPrefs.GetInt("Grandpa", 0) == 1)
        {
            Active(CanePBed, true);
        }
    }

    private void Update()
    {
        // Granny recovery timer: when she returns she re-spawns automatically.
        if (GrannyKilled)
        {
            // Example: after a non-shotgun defeat on difficulty 2, MaxTimerRecoverGranny is 30, so
            // Granny returns after about 30 seconds of scaled frame time.
            TimerGrannyRecover += Time.deltaTime;
            if (TimerGrannyRecover >= MaxTimerRecoverGranny)
            {
                // Clearing the flag before SpawnGranny keeps the next frame from spawning her
                // again; SpawnGranny clears it once more itself.
                TimerGrannyRecover = 0f;
                GrannyKilled = false;
                SpawnGranny();
            }
        }
        else
        {
            TimerGrannyRecover = 0f;
        }

        if (GrandpaKilled)
        {
            TimerGrandpaRecover += Time.deltaTime;
            if (TimerGrandpaRecover >= MaxTimerRecoverGrandpa)
            {
                TimerGrandpaRecover = 0f;
                GrandpaKilled = false;
                SpawnGrandpa();
            }
        }
        else
        {
            TimerGrandpaRecover = 0f;
        }

        // Sleeping Grandpa in bed: after a while he wakes up and resumes the hunt.
        if (GrandpaBed != null && GrandpaBed.activeSelf)
        {
            TimerInBed += Time.deltaTime;
            // TimerInBed is not zeroed here; the else branch zeroes it on the next frame because
            // GrandpaBed is now inactive.
            if (TimerInBed >= MaxBedSleep)
            {
                Active(GrandpaBed, false);
                // Blindness is lifted and Grandpa's noise objects are cleared before the live
                // Grandpa is reactivated and sent to a waypoint.
                AI_Grandpa gp = ComponentOn<AI_Grandpa>(Grandpa);
                if (gp != null)
                {
                    gp.IsBlind = false;
                }

                MurderNoise2();
                Active(Grandpa, true);
                if (gp != null)
                {
                    gp.ChooseWaypoint();
                }
            }
        }
        else
        {
            TimerInBed = 0f;
        }

        // The shotgun bed variant follows the shotgun Grandpa's active state.
        Active(ShotgunGrandpaBed, ShotgunGrandpa != null && ShotgunGrandpa.activeSelf);

        // Each frame, while the player's crossbow or pepper hand object is active, Granny's own
        // crossbow or spray object is kept hidden; nothing here shows them again when the hand
        // goes away.
        AI_Granny granny = ComponentOn<AI_Granny>(Granny);
        if (granny != null)
        {
            if (CrossbowHand != null && CrossbowHand.activeSelf)
            {
                Active(granny.Crossbow, false);
            }

            if (PepperHand != null && PepperHand.activeSelf)
            {
                Active(granny.Spray, false);
            }
        }
    }

    // ---------------------------------------------------------- death / defeat

    public void GrannyFrozeDeath()
    {
        // A frozen defeat uses the freeze doll instead of the ragdoll and leaves the dish state
        // untouched.
        DefeatGranny(true, false, false);
    }

    public void GrannyDeath(bool Poisoned)
    {
        // Poisoned is passed on only to the normal ragdoll's R_Granny.
        DefeatGranny(false, false, Poisoned);
    }

    public void GrannyDeathS()
    {
        // A shotgun defeat uses the longer shotgun recovery table and drops the darts.
        DefeatGranny(false, true, false);
    }

    public void GrandpaFrozeDeath()
    {
        DefeatGrandpa(true, false, false, false);
    }

    public void GrandpaDeath(bool Poisoned)
    {
        DefeatGrandpa(false, false, Poisoned, false);
    }

    public void GrandpaDeathS()
    {
        DefeatGrandpa(false, true, false, false);
    }

    public void GrandpaDeathSBed()
    {
        // A shotgun kill while asleep puts the ragdoll at the bed spot and hides the bed; no darts
        // are dropped.
        DefeatGrandpa(false, true, false, true);
    }

    // Shared defeat logic: death noise, ragdoll (normal or frozen), darts dropped on shotgun kills,
    // body and recovery timers by difficulty, and the recovery message.
    private void DefeatGranny(bool frozen, bool shotgun, bool poisoned)
    {
        NavOBSDisable();
        // N1 is spawned at the ragdoll spot alongside the body; the returned instance is not kept.
        SpawnAt(N1, RagdollPSGranny);

        // The spawned body is kept so its timer and poison flag can be set below; it is null if
        // the prefab or spot is missing, and the later lookups then do nothing.
        GameObject ragdoll = SpawnAt(frozen ? GrannyFreezeDoll : RagdollGranny, RagdollPSGranny);
        GrannyKilled = true;

        if (TH != null)
        {
            TH.AlwaysAngry1 = false;
        }

        if (shotgun && Granny != null)
        {
            // Passing true includes darts on inactive children, so every dart under Granny is
            // released.
            Dart[] darts = Granny.GetComponentsInChildren<Dart>(true);
            foreach (Dart dart in darts)
            {
                dart.InitiateDrop();
            }
        }

        AI_Granny gr = ComponentOn<AI_Granny>(Granny);
        if (gr != null)
        {
            // DeadDisable runs while Granny is still active, before the object is hidden below.
            gr.DeadDisable();
            if (!frozen)
            {
                // Only non-frozen defeats cancel the dishes task and hide its done marker.
                gr.AtDishes = false;
                Active(gr.DishesDone, false);
            }
        }

        Active(Granny, false);

        // The recovery value is stored in the field Update compares against. Example: a shotgun
        // kill on difficulty 2 gives 60 seconds to return and a 15 second body.
        int diff = Difficulty();
        MaxTimerRecoverGranny = Recovery(diff, shotgun);
        float bodyTime = BodyDuration(diff, shotgun, false);

        if (frozen)
        {
            Freeze_Granny f = ragdoll != null ? ragdoll.GetComponentInChildren<Freeze_Granny>() : null;
            if (f != null)
            {
                f.TimerGone = bodyTime;
            }
        }
        else
        {
            R_Granny r = ComponentOn<R_Granny>(ragdoll);
            if (r != null)
            {
                r.TimerGone = bodyTime;
                if (poisoned)
                {
                    r.Poisoned = true;
                }
            }
        }

        // This runs after MaxTimerRecoverGranny is updated, so the message shows this defeat's
        // delay.
        ShowRecovery(GrannyGoneText, "Granny", MaxTimerRecoverGranny);
        if (ES != null)
        {
            // UsedWPOnce is set on every defeat, whatever its kind.
            ES.UsedWPOnce = true;
        }
    }

    private void DefeatGrandpa(bool frozen, bool shotgun, bool poisoned, bool inBed)
    {
        NavOBSDisable();
        // N2 always goes to the normal ragdoll spot, even when the body itself goes to the bed
        // spot.
        SpawnAt(N2, RagdollPSGrandpa);

        GameObject ragdoll = SpawnAt(frozen
            ? GrandpaFreezeDoll
            : RagdollGrandpa, inBed ? RagdollPSGrandpaBed : RagdollPSGrandpa);
        GrandpaKilled = true;

        if (TH != null)
        {
            TH.AlwaysAngry2 = false;
        }

        // Darts are dropped only for shotgun kills outside bed.
        if (shotgun && !inBed && Grandpa != null)
        {
            Dart[] darts = Grandpa.GetComponentsInChildren<Dart>(true);
            foreach (Dart dart in darts)
            {
                dart.InitiateDrop();
            }
        }

        if (inBed)
        {
            // Hiding the bed also stops the bed timer in Update, which zeroes TimerInBed on the
            // next frame.
            Active(GrandpaBed, false);
        }

        AI_Grandpa gp = ComponentOn<AI_Grandpa>(Grandpa);
        if (gp != null)
        {
            gp.DeadDisable();
        }

        Active(Grandpa, false);

        int diff = Difficulty();
        MaxTimerRecoverGrandpa = Recovery(diff, shotgun);
        // inBed only changes difficulty 5 shotgun kills, where it shortens the body time from 3.5
        // to 3 seconds.
        float bodyTime = BodyDuration(diff, shotgun, inBed);

        if (frozen)
        {
            Freeze_Grandpa f = ragdoll != null ? ragdoll.GetComponentInChildren<Freeze_Grandpa>() : null;
            if (f != null)
            {
                f.TimerGone = bodyTime;
            }
        }
        else
        {
            R_Grandpa r = ComponentOn<R_Grandpa>(ragdoll);
            if (r != null)
            {
                r.TimerGone = bodyTime;
                if (poisoned)
                {
                    r.Poisoned = true;
                }
            }
        }

        ShowRecovery(GrandpaGoneText, "Grandpa", MaxTimerRecoverGrandpa);
        if (ES != null)
        {
            ES.UsedWPOnce = true;
        }
    }

    private static int Difficulty()
    {
        // The value is clamped to 0 .. 5 so it is always a valid index into the six-entry tables
        // of Recovery and BodyDuration; a missing key gives 1.
        return Mathf.Clamp(PlayerPrefs.GetInt("Diff", 1), 0, 5);
    }

    // Respawn delay for a given difficulty (0 .. 5); shotgun kills keep the enemy away longer.
    private static float Recovery(int difficulty, bool shotgun)
    {
        float[] table = shotgun
            ? new float[] { 150f, 90f, 60f, 30f, 15f, 7.5f }
            : new float[] { 120f, 60f, 30f, 15f, 7.5f, 3f };
        // Example: difficulty 4 gives 15 seconds after a shotgun kill and 7.5 seconds otherwise.
        return table[difficulty];
    }

    // How long the enemy body stays on the ground. The shotgun table's last entry depends on whether
    // Grandpa was shot in bed.
    private static float BodyDuration(int difficulty, bool shotgun, bool bed)
    {
        if (!shotgun)
        {
            // Normal bodies halve at each step from 60 down to 3.75 seconds, then drop to 1 second
            // at difficulty 5.
            return new float[] { 60f, 30f, 15f, 7.5f, 3.75f, 1f }[difficulty];
        }

        // Shotgun bodies stay 15 seconds at both difficulty 2 and difficulty 3.
        float[] table = { 60f, 30f, 15f, 15f, 7.5f, 3.5f };
        // The last entry is rewritten on each call, so difficulty 5 gives 3 seconds for a bed kill
        // and 3.5 for any other shotgun kill.
        table[5] = bed ? 3f : 3.5f;
        return table[difficulty];
    }

    private static void ShowRecovery(TMP_Text label, string name, float seconds)
    {
        if (label == null)
        {
            return;
        }

        // Sixty seconds or more is shown in minutes: 60 gives "1 minute", 90 gives "1.5 minutes"
        // and 150 gives "2.5 minutes". Shorter delays read like "30 seconds " with a trailing
        // space.
        label.text = name + " is now gone for " + (seconds >= 60f
            ? (seconds / 60f).ToString() + (seconds == 60f ? " minute" : " minutes")
            : seconds.ToString() + " seconds ");

        TextManager manager = label.GetComponent<TextManager>();
        if (manager != null)
        {
            manager.Add();
        }

        Active(label.gameObject, true);
    }

    // ---------------------------------------------------------- noise cleanup

    // Each enemy has its own noise tag: "noiseobject" (MurderNoise1) and "noiseobiect" (MurderNoise2).
    public void MurderNoise1()
    {
        ClearNoise("noiseobject");
    }

    public void MurderNoise2()
    {
        ClearNoise("noiseobiect");
    }

    private void ClearNoise(string tag)
    {
        GameObject[] noise = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject n in noise)
        {
            // The controller's own object is skipped, so it survives even if it carries the tag.
            if (n != gameObject)
            {
                Destroy(n);
            }
        }
    }

    // ---------------------------------------------------------- respawn

    public void EnemyRearrange()
    {
        // Both enemies are sent to Granny's first spawn spot with their agents off and a base
        // offset of -0.15, then deactivated; they stay inactive until a spawn method runs.
        GameObject[] children = { Granny, Grandpa };
        foreach (GameObject child in children)
        {
            NavMeshAgent agent = ComponentOn<NavMeshAgent>(child);
            if (agent != null)
            {
                agent.enabled = false;
                agent.baseOffset = -0.15f;
            }

            if (child != null && Pos1Granny != null)
            {
                child.transform.position = Pos1Granny.position;
            }

            Active(child, false);
        }
    }

    public void SpawnGranny()
    {
        // Without an AI_Granny on the Granny object, nothing is reset or shown.
        AI_Granny gr = ComponentOn<AI_Granny>(Granny);
        if (gr == null)
        {
            return;
        }

        // Every behaviour flag and sauna timer is cleared, so the respawned Granny starts idle
        // instead of resuming a chase or a sauna state.
        gr.IsWalking = false;
        gr.IsIdle = false;
        gr.NeedsToBirthTrap = false;
        gr.IsSearching = false;
        gr.IsChasing = false;
        gr.UnSeenPlayer = false;
        gr.SaunaLocked = false;
        gr.IsInSauna = false;
        gr.IsFollowingSound = false;
        gr.IsDying = false;
        gr.TimerInDangerSauna = 0f;
        gr.TimerInSauna = 0f;
        gr.ResetCertainTimer();
        gr.PlayerClose = false;

        // The agent is off while the transform is moved, since an enabled NavMeshAgent controls
        // the object's position; it is turned back on after the teleport.
        NavMeshAgent agent = ComponentOn<NavMeshAgent>(Granny);
        if (agent != null)
        {
            agent.enabled = false;
        }

        if (gr.Anim != null && gr.Idle != null)
        {
            gr.Anim.Play(gr.Idle.name);
        }

        Active(Granny, true);

        if (SDeath != null)
        {
            SDeath.GrannyIn = false;
        }

        // Noise objects under Granny's tag are destroyed, so those left before her return are
        // gone.
        MurderNoise1();

        // A null spot (an unknown floor or a bad speedrun index) leaves Granny where she was while
        // hidden.
        Transform point = SpawnPoint(false);
        if (point != null)
        {
            Granny.transform.position = point.position;
        }

        GrannyKilled = false;
        TimerGrannyRecover = 0f;
        gr.IsBlind = false;
        gr.PepperedEnemy = false;

        if (EF1 != null)
        {
            EF1.InWater = false;
        }

        if (gr.EnemyVision != null)
        {
            gr.EnemyVision.IsChasing = false;
        }

        if (gr.EnemyVision != null)
        {
            gr.EnemyVision.enabled = true;
        }

        if (agent != null)
        {
            agent.enabled = true;
        }

        gr.CaughtPlayer = false;
        // ChooseWaypoint runs only after the agent has been re-enabled.
        gr.ChooseWaypoint();

        EnemyFootstep footstep = gr.Anim != null ? gr.Anim.GetComponent<EnemyFootstep>() : null;
        if (footstep != null)
        {
            // Resets the footstep pool to the House clips until the next ground ray says
            // otherwise.
            footstep.CurrentGround = 1f;
        }

        gr.AtDishes = false;
    }

    public void SpawnGrandpa()
    {
        AI_Grandpa gp = ComponentOn<AI_Grandpa>(Grandpa);
        if (gp == null)
        {
            return;
        }

        gp.IsWalking = false;
        gp.IsIdle = false;
        gp.NeedsToBirthTrap = false;
        gp.IsSearching = false;
        gp.IsChasing = false;
        gp.UnSeenPlayer = false;
        gp.SaunaLocked = false;
        gp.IsFollowingSound = false;
        gp.IsInSauna = false;
        gp.IsDying = false;
        gp.TimerInDangerSauna = 0f;
        gp.TimerInSauna = 0f;
        gp.ResetCertainTimer();
        gp.PlayerClose = false;

        NavMeshAgent agent = ComponentOn<NavMeshAgent>(Grandpa);
        if (agent != null)
        {
            agent.enabled = false;
        }

        if (gp.Anim != null && gp.Idle != null)
        {
            gp.Anim.Play(gp.Idle.name);
        }

        // Grandpa alone gets a ShootLogic reset, clearing its Shooting flag.
        ShootLogic shooting = gp.Anim != null ? gp.Anim.GetComponent<ShootLogic>() : null;
        if (shooting != null)
        {
            shooting.Shooting = false;
        }

        Active(Grandpa, true);
        MurderNoise2();

        if (SDeath != null)
        {
            SDeath.GrandpaIn = false;
        }

        Transform point = SpawnPoint(true);
        if (point != null)
        {
            Grandpa.transform.position = point.position;
        }

        GrandpaKilled = false;
        TimerGrandpaRecover = 0f;
        gp.IsBlind = false;
        gp.PepperedEnemy = false;

        if (gp.EnemyVision != null)
        {
            gp.EnemyVision.IsChasing = false;
        }

        if (gp.EnemyVision != null)
        {
            gp.EnemyVision.enabled = true;
        }

        if (agent != null)
        {
            agent.enabled = true;
        }

        gp.CaughtPlayer = false;

        if (EF2 != null)
        {
            EF2.InWater = false;
        }

        gp.ChooseWaypoint();

        EnemyFootstep footstep = gp.Anim != null ? gp.Anim.GetComponent<EnemyFootstep>() : null;
        if (footstep != null)
        {
            footstep.CurrentGround = 1f;
        }

        // With "Grandpa" preference 2, the WeightController's RevSH2 runs on every Grandpa
        // respawn.
        if (PlayerPrefs.GetInt("Grandpa", 0) == 2 && WC != null)
        {
            WC.RevSH2();
        }
    }

    // Picks a spot by the current floor flags of HE_Spawn. A speedrun flag overrides it once with the
    // selected spot. Unrecognised floors give no spot (the enemy stays put).
    private Transform SpawnPoint(bool grandpa)
    {
        // Both arrays list the spots in order, so indices 0 .. 3 map to Pos1 .. Pos4.
        Transform[] points = grandpa
            ? new[] { Pos1Grandpa, Pos2Grandpa, Pos3Grandpa, Pos4Grandpa }
            : new[] { Pos1Granny, Pos2Granny, Pos3Granny, Pos4Granny };

        if (speedrunAdditionSpawnOn)
        {
            speedrunAdditionSpawnOn = false;
            // Example: spawnSelected 2.6 rounds to 3, which gives Pos4; -1 or 4 gives null.
            int chosen = Mathf.RoundToInt(spawnSelected);
            if (chosen < 0 || chosen >= points.Length)
            {
                return null;
            }

            return points[chosen];
        }

        if (SpawnCheck == null)
        {
            return null;
        }

        // Floor flags are tested in the order Floor1, Floor2, CellarFloor, OldHouseFloor, and the
        // first true one decides. Floor1 allows Pos2 or Pos4, Floor2 allows Pos1, Pos3 or Pos4,
        // the cellar allows Pos1, Pos2 or Pos4, and the old house allows Pos1 to Pos3. The two
        // old-house orders hold the same indices, so the odds match.
        int[] spots = SpawnCheck.Floor1
            ? new[] { 1, 3 }
            : (SpawnCheck.Floor2
                ? new[] { 0, 2, 3 }
                : (SpawnCheck.CellarFloor
                    ? new[] { 0, 1, 3 }
                    : (SpawnCheck.OldHouseFloor
                        ? (grandpa ? new[] { 0, 2, 1 } : new[] { 0, 1, 2 })
                        : null)));
        if (spots == null)
        {
            return null;
        }

        // Random.Range with int bounds excludes the maximum, so each listed spot has an equal
        // chance. Example: Floor2 draws 0, 1 or 2, giving Pos1, Pos3 or Pos4.
        return points[spots[Random.Range(0, spots.Length)]];
    }

    // ---------------------------------------------------------- special events

    // Puts Grandpa to sleep at the chosen spot (1-based); the shotgun bed variant is placed alongside.
    public void GrandpaySleep(int SpotChoosen)
    {
        // Grandpa is hidden first; Update wakes him after MaxBedSleep seconds.
        Active(Grandpa, false);
        Transform[] bed = { Bedroom1Spot, Bedroom2Spot, Bedroom3Spot, CouchSpot };
        Transform[] shotgunBed = { ShotgunBedSpot_1, ShotgunBedSpot_2, ShotgunBedSpot_3, ShotgunCouchSpot };

        // Example: SpotChoosen 4 gives index 3, the couch spots. Values outside 1 .. 4 leave both
        // beds where they were but still activate GrandpaBed.
        int index = SpotChoosen - 1;
        if (index >= 0 && index < bed.Length)
        {
            Pose(GrandpaBed, bed[index]);
            Pose(ShotgunGrandpaBed, shotgunBed[index]);
        }

        Active(GrandpaBed, true);
    }

    public void SlendrinaSpawn()
    {
        // Slendrina spawns only when the "SlendrinaEnemy" preference is 1 and "Teddied" is not 1.
        if (PlayerPrefs.GetInt("Teddied", 0) == 1 || PlayerPrefs.GetInt("SlendrinaEnemy", 0) != 1)
        {
            return;
        }

        // She is activated before she is positioned and before EnemySpawn is called on her AI.
        Active(Slendrina, true);
        if (Slendrina != null && SlendrinaStartPos != null)
        {
            Slendrina.transform.position = SlendrinaStartPos.position;
        }

        AI_Slendrina slendrina = ComponentOn<AI_Slendrina>(Slendrina);
        if (slendrina != null)
        {
            slendrina.EnemySpawn();
        }
    }

    public void CrawlFaster()
    {
        // Once the Mom has been shot or frozen, the crawl is not restarted.
        if (MomKilled)
        {
            return;
        }

        StartCrawlingMom();

        Animation anim = ComponentOn<Animation>(MomCrawl);
        if (anim != null)
        {
            anim.Play("MomCrawl");
            if (anim["MomCrawl"] != null)
            {
                // The crawl clip runs at 20 times its normal speed.
                anim["MomCrawl"].speed = 20f;
            }
        }

        // MomRoarDeath is disabled five seconds later.
        StartCoroutine(DisableRoarAfterCrawlFaster());
    }

    // Mom body is swapped for the crawling puppet.
    public void StartCrawlingMom()
    {
        Active(MomBody, false);
        Active(MomCrawl, true);
        Active(ActivateTriggers, false);
    }

    public void MomShoot()
    {
        Animation anim = ComponentOn<Animation>(MomCrawl);
        if (anim != null)
        {
            anim.Play("MomDie");
        }

        MomKilled = true;
    }

    public void MomFroze()
    {
        // MomKilled is set first, so a CrawlFaster call during the three-second wait does nothing.
        MomKilled = true;
        Animation anim = ComponentOn<Animation>(MomCrawl);
        if (anim != null)
        {
            // Disabling the Animation component stops the crawl where it is, leaving the pose
            // frozen.
            anim.enabled = false;
        }

        StartCoroutine(TimerFreeze());
    }

    private IEnumerator TimerFreeze()
    {
        // After three seconds the key and the freeze doll are detached from their parents and
        // shown before MomFullBody is hidden, so hiding it cannot hide them if they sat under it.
        yield return new WaitForSeconds(3f);

        Active(SpiderKey, true);
        if (SpiderKey != null)
        {
            SpiderKey.transform.SetParent(null);
        }

        Active(DollFreezeMom, true);
        if (DollFreezeMom != null)
        {
            DollFreezeMom.transform.SetParent(null);
        }

        Active(MomFullBody, false);
    }

    // ---------------------------------------------------------- misc

    public void NavOBSDisable()
    {
        // Carving on the sauna door's NavMeshObstacle is turned off, so the door no longer cuts
        // the navmesh; this class never turns it back on.
        NavMeshObstacle obstacle = ComponentOn<NavMeshObstacle>(SDeath != null && SDeath.Sauna != null ? SDeath.Sauna.Door : null);
        if (obstacle != null)
        {
            obstacle.carving = false;
        }
    }

    // Once the Mom is put down, her rigidbodies stop being kinematic and start simulating.
    public void MomFreed()
    {
        // PutDownMom records the event, and the triggers that StartCrawlingMom hid come back on.
        PutDownMom = true;
        Active(MomPutDownSound, true);
        Active(ActivateTriggers, true);

        Rigidbody[] rigidbodies = MomBody != null
            ? MomBody.GetComponentsInChildren<Rigidbody>()
            : new Rigidbody[0];
        foreach (Rigidbody body in rigidbodies)
        {
            body.isKinematic = false;
        }
    }

    private IEnumerator DisableRoarAfterCrawlFaster()
    {
        yield return new WaitForSeconds(5f);
        if (MomRoarDeath != null)
        {
            MomRoarDeath.enabled = false;
        }
    }

    // ---------------------------------------------------------- helpers

    private static T ComponentOn<T>(GameObject item) where T : Component
    {
        // This is a null-tolerant GetComponent: a missing object gives null instead of an
        // exception.
        return item != null ? item.GetComponent<T>() : null;
    }

    private static GameObject SpawnAt(GameObject prefab, Transform location)
    {
        // Returns null when either the prefab or the spot is unassigned; the defeat methods
        // tolerate this.
        if (prefab == null || location == null)
        {
            return null;
        }

        return Instantiate(prefab, location.position, location.rotation);
    }

    private static void Active(GameObject item, bool active)
    {
        // SetActive is called only when the state actually changes.
        if (item != null && item.activeSelf != active)
        {
            item.SetActive(active);
        }
    }

    private static void Pose(GameObject item, Transform point)
    {
        if (item != null && point != null)
        {
            item.transform.SetPositionAndRotation(point.position, point.rotation);
        }
    }
}
