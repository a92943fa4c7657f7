/*
 * Tracks the player's run timer, hiding state and capture or death sequences, and turns the camera
 * toward whichever enemy caught the player. Update advances the timer and turns the camera pivot
 * while a LookAt flag is set. Every half second it rechecks the hiding flags against the trigger
 * colliders that overlap the player's capsule. The public capture and death methods set Killed,
 * hide the player and UI, halt the enemy AIs and start one of three coroutines. Each coroutine
 * fades the black screen and ends in FinishDeath, which clears the flags, starts a new day through
 * Days and clears Killed so a new death can run.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;

public class PlayerStatus : MonoBehaviour
{
    /// <summary>
    /// Accumulates frame time so ValidateHidingState runs its physics query only once per 0.5 s.
    /// </summary>
    float hideCheckTimer;

    public GameObject Player;
    public PickRay PickRay;
    public Days Days;
    public GameObject TimerUI;
    public float TimerCurrentRun;
    public TMP_Text TimerText;
    public GameObject BedAwakenBody;
    public GameObject UIMain;
    public GameObject TextUI;

    public Image BlackScreen;

    public GameObject RagdollPlayer;
    public Transform SpawnRagdollPos;
    public Transform SpawnRagdollPos2;
    public GameObject BloodSpatterHit;
    public bool CanBloodSpatter;

    public ScreenEffects ScreenEffects;
    public FlashLightManager FLM;

    public bool IsJumpscared;
    public bool Killed;

    public AudioClip SoundHurt;
    public bool LookAtSpider;
    public bool LookAtGranny;
    public bool LookAtGrandpa;
    public float LookSpeed;

    public GameObject PauseSet;
    public GameObject GrannyPLook;
    public GameObject GrandpaPLook;
    public GameObject SpiderPLook;
    public GameObject Camera;
    public GameObject CameraPivot;
    public Vector3 FinalLookDirection;

    public GameObject MomPlayer;
    public float MaxFOV;
    public float SpeedFOVFade;
    public Camera PlayerCam;

    public bool HidingFromMom;
    public bool HidingUnderThings;
    public bool HidingInClosets;
    public bool HidingFromHouseEnemy;
    public GameObject TeddyHand;
    public bool HasTeddy;
    public bool InCoffinBackyard;
    public bool InCoffinAttic;
    public bool InBed1;
    public bool InBed2;
    public bool InBed3;
    public bool InCar;

    public CoffinHide CoffinHide1;
    public CoffinHide CoffinHide2;
    public CarHide CarHide;
    public BedHide BedHide1;
    public BedHide BedHide2;
    public BedHide BedHide3;
    public Transform BedCam1;
    public Transform BedCam2;
    public Transform BedCam3;

    public GameObject Granny;
    public GameObject Grandpa;
    public TeddyHunt TH;
    public EnemyController EC;
    public GameObject E1;
    public GameObject E2;

    public Escapes Escapedo;

    public ClosetUnhid CUnh1;
    public ClosetUnhid CUnh2;
    public ClosetUnhid CUnh3;
    public ClosetUnhid CUnh4;
    public bool TimerStopped;

    public HideVision HV;
    public Animation ShakeAnim;
    public Eyes_Granny EyesGranny;
    public Eyes_Grandpa EyesGrandpa;
    public PlayerVsEnemyCollisionTrigger PVE;

    /// <summary>
    /// Reused result buffer for the hiding overlap query, so the check allocates nothing; colliders
    /// beyond the first 64 found are not examined.
    /// </summary>
    private readonly Collider[] hideOverlap = new Collider[64];

    /// <summary>
    /// Default look speed, FOV floor and FOV fade rate; serialized inspector values are applied
    /// after construction and replace these.
    /// </summary>
    public PlayerStatus() {
        LookSpeed = 15f;
        MaxFOV = 50f;
        SpeedFOVFade = 4f;
    }

    void Update()
    {
        // Teddy counts as held only while its hand object exists and is active, and this is
        // rechecked every frame.
        HasTeddy = TeddyHand != null && TeddyHand.activeSelf;

        // Each active LookAt flag turns the camera pivot this frame; Granny and Grandpa turn at
        // rate 20 and narrow the FOV, while the spider turns at rate 15 and leaves the FOV alone.
        if (LookAtGrandpa)
            LookToward(GrandpaPLook, 20f, true);

        if (LookAtGranny)
        {
            LookToward(GrannyPLook, 20f, true);
            if (GrannyPLook != null && CameraPivot != null)
            {
                // Keeps only the horizontal part of the normalized direction to Granny, so the
                // stored vector has no vertical tilt.
                FinalLookDirection = (GrannyPLook.transform.position - CameraPivot.transform.position).normalized;
                FinalLookDirection.y = 0f;
            }
        }

        if (LookAtSpider)
            LookToward(SpiderPLook, 15f, false);

        // The timer runs only while the bed wake-up body is absent or hidden and TimerStopped is
        // false.
        if (BedAwakenBody == null || BedAwakenBody.activeSelf == false)
        {
            if (!TimerStopped)
            {
                TimerCurrentRun += Time.deltaTime;
                // Splits the seconds into minutes, seconds and milliseconds; 125.4567 s gives 2, 5
                // and 456, shown as 02:05.456.
                int m = Mathf.FloorToInt(TimerCurrentRun / 60);
                int s = Mathf.FloorToInt(TimerCurrentRun % 60);
                int ms = Mathf.FloorToInt((TimerCurrentRun * 1000) % 1000);
                if (TimerText != null)
                    TimerText.text = string.Format("{0:00}:{1:00}.{2:000}", m, s, ms);
            }
        }
        // Once the timer stops, the text turns red, and nothing in this class sets the color back.
        if (TimerStopped && TimerText != null)
            TimerText.color = Color.red;

        // The timer UI follows the saved GameTimer preference, which reads 0 when never set, so
        // the UI starts hidden.
        if (TimerUI != null)
            TimerUI.SetActive(PlayerPrefs.GetInt("GameTimer") == 1);
        // L flips the preference between 0 and 1; the UI was already updated above, so the change
        // shows on the next frame.
        if (Input.GetKeyDown(KeyCode.L))
            PlayerPrefs.SetInt("GameTimer", PlayerPrefs.GetInt("GameTimer") == 0 ? 1 : 0);

        ValidateHidingState();
    }

    /// <summary>
    /// Clears any hiding flag that no overlapping volume still supports, and tells both enemy AIs
    /// where the player is when a flag drops. It only clears flags and never sets them.
    /// </summary>
    void ValidateHidingState()
    {
        hideCheckTimer += Time.deltaTime;
        if (hideCheckTimer < 0.5f) return;
        hideCheckTimer = 0f;

        // The timer was reset before these guards, so an inactive player or a disabled controller
        // just skips this round.
        if (Player == null || Player.activeInHierarchy == false) return;
        CharacterController controller = Player.GetComponent<CharacterController>();
        if (controller == null || !controller.enabled) return;

        bool insideUnderStuff = false;
        bool insideCloset = false;
        bool insideEnemyHide = false;

        // With no hiding flag set there is nothing to clear, so the overlap query is skipped.
        if (HidingUnderThings || HidingInClosets || HidingFromHouseEnemy)
        {
            Transform playerTransform = Player.transform;
            // Rebuilds the controller's capsule in world space and pads the radius by 0.15. With
            // radius 0.5, height 2 and unit scale, the radius becomes 0.65 and the span is
            // 2*0.5-0.5 = 0.5, so the end centers sit 0.5 above and below the center.
            float scaleXZ = Mathf.Max(Mathf.Abs(playerTransform.lossyScale.x), Mathf.Abs(playerTransform.lossyScale.z));
            float radius = controller.radius * scaleXZ + 0.15f;
            float capsuleSpan = Mathf.Max(0f, controller.height * Mathf.Abs(playerTransform.lossyScale.y) * 0.5f - controller.radius * scaleXZ);
            Vector3 center = playerTransform.TransformPoint(controller.center);
            Vector3 p0 = center + playerTransform.up * capsuleSpan;
            Vector3 p1 = center - playerTransform.up * capsuleSpan;
            // All layers are queried and trigger colliders are included, because the hiding
            // volumes checked below are triggers.
            int hits = Physics.OverlapCapsuleNonAlloc(p0, p1, radius, hideOverlap, ~0, QueryTriggerInteraction.Collide);

            for (int n = 0; n < hits; n++)
            {
                Collider hit = hideOverlap[n];
                if (hit == null || !hit.isTrigger) continue;

                // Flags are OR-ed across every Hide component on every hit, so one supporting
                // volume is enough to keep a flag.
                Hide[] hides = hit.GetComponents<Hide>();
                for (int h = 0; h < hides.Length; h++)
                {
                    insideEnemyHide |= hides[h].RegularHide;
                    insideUnderStuff |= hides[h].UnderStuffHide;
                    insideCloset |= hides[h].ClosetHiding;
                }
                // HideFixAttic and HideCloset volumes count as under-stuff and closet hiding even
                // without a Hide component.
                if (hit.GetComponent<HideFixAttic>() != null) insideUnderStuff = true;
                if (hit.GetComponent<HideCloset>() != null) insideCloset = true;
            }
        }

        bool changed = false;
        // A flag drops only when it was set and no overlapping volume supports it.
        if (HidingUnderThings && !insideUnderStuff) { HidingUnderThings = false; changed = true; }
        if (HidingInClosets && !insideCloset) { HidingInClosets = false; changed = true; }
        if (HidingFromHouseEnemy && !insideEnemyHide) { HidingFromHouseEnemy = false; changed = true; }

        AI_Granny grannyAI = Granny != null ? Granny.GetComponent<AI_Granny>() : null;
        AI_Grandpa grandpaAI = Grandpa != null ? Grandpa.GetComponent<AI_Grandpa>() : null;

        // When any flag dropped, both AIs lose UnSeenPlayer and closet opening and receive the
        // player's current position.
        if (changed)
        {
            if (grannyAI != null)
            {
                grannyAI.UnSeenPlayer = false;
                grannyAI.CanOpenClosets = false;
                grannyAI.PlayerPos = Player.transform.position;
            }
            if (grandpaAI != null)
            {
                grandpaAI.UnSeenPlayer = false;
                grandpaAI.CanOpenClosets = false;
                grandpaAI.PlayerPos = Player.transform.position;
            }
        }

        bool guardAreaHiding = false;
        // Scans every HideFix in the scene on each check. If no enabled one reports the player
        // hidden, each AI's PlayerSpot is pointed back at its own Player object.
        HideFix[] guardHides = FindObjectsByType<HideFix>(FindObjectsSortMode.None);
        for (int h = 0; h < guardHides.Length; h++)
        {
            if (guardHides[h].enabled && guardHides[h].isPlayerHidden)
            {
                guardAreaHiding = true;
                break;
            }
        }

        if (!guardAreaHiding)
        {
            if (grannyAI != null && grannyAI.Player != null && grannyAI.PlayerSpot != grannyAI.Player)
                grannyAI.PlayerSpot = grannyAI.Player;
            if (grandpaAI != null && grandpaAI.Player != null && grandpaAI.PlayerSpot != grandpaAI.Player)
                grandpaAI.PlayerSpot = grandpaAI.Player;
        }
    }

    /// <summary>
    /// Narrows the FOV toward MaxFOV and slerps the camera pivot toward a target; the FOV step
    /// still runs when the target is missing.
    /// </summary>
    void LookToward(GameObject target, float speed, bool narrowFOV)
    {
        // At the defaults, the FOV falls by 4 per second until it is no longer above 50.
        if (narrowFOV && PlayerCam != null && PlayerCam.fieldOfView > MaxFOV)
            PlayerCam.fieldOfView -= SpeedFOVFade * Time.deltaTime;

        if (target == null || CameraPivot == null) return;
        Vector3 dir = target.transform.position - CameraPivot.transform.position;
        // Skips a near-zero direction, which has no look rotation. The slerp fraction is speed
        // times frame time, so 20 * 0.016 = 0.32 of the remaining angle is covered per frame.
        if (dir.sqrMagnitude > 0.000001f)
            CameraPivot.transform.rotation = Quaternion.Slerp(CameraPivot.transform.rotation, Quaternion.LookRotation(dir), speed * Time.deltaTime);
    }

    /// <summary>
    /// Freezes the player by turning movement off and cancelling any crouch before crouching is
    /// disabled; IsJumpscared is set even when Player is missing.
    /// </summary>
    public void PlayerGettingStopped()
    {
        IsJumpscared = true;
        if (Player == null) return;
        MobileFPS m = Player.GetComponent<MobileFPS>();
        if (m != null) m.isAllowedToMove = m.AbleToMove = false;
        CrouchHolder c = Player.GetComponent<CrouchHolder>();
        if (c != null)
        {
            if (c.IsCrouched || c.isCrouching) c.CrouchStopJumpscare();
            c.Disabled = true;
        }
    }

    /// <summary>
    /// Plays the hurt sound at the player and shows the blood-hit screen, without setting any death
    /// state.
    /// </summary>
    public void DamageFeet()
    {
        if (SoundHurt != null && Player != null) AudioSource.PlayClipAtPoint(SoundHurt, Player.transform.position);
        if (ScreenEffects != null && ScreenEffects.BloodScreenHit != null) ScreenEffects.BloodScreenHit.gameObject.SetActive(true);
    }

    public void DamageSpider()
    {
        if (ScreenEffects != null && ScreenEffects.BloodBitenScreen != null) ScreenEffects.BloodBitenScreen.gameObject.SetActive(true);
    }

	/// <summary>
	/// Clears both killed flags on the enemy controller and hides the grandpa bed object.
	/// </summary>
	void ResetEnemyRecovery()
	{
		if (EC == null) return;
		EC.GrannyKilled = false;
		EC.GrandpaKilled = false;
		if (EC.GrandpaBed != null) EC.GrandpaBed.SetActive(false);
	}

    /// <summary>
    /// Starts a Granny catch that freezes the player and turns the camera to her. Killed is not set
    /// here, so a later death method can still run.
    /// </summary>
    public void GrannyCaughtYou()
    {
        if (Killed) return;
        ResetEnemyRecovery();
        PlayerGettingStopped();
        LookAtGranny = true;
        IsJumpscared = true;
    }

    /// <summary>
    /// Same as GrannyCaughtYou but for Grandpa, with the freeze done before the enemy reset.
    /// </summary>
    public void GrandpaCaughtYou()
    {
        if (Killed) return;
        PlayerGettingStopped();
        ResetEnemyRecovery();
        LookAtGrandpa = true;
        IsJumpscared = true;
    }

    /// <summary>
    /// Bed catches are deaths: Killed blocks repeats, and DeathCountBed runs the sequence with a
    /// 1.6 s delay for Granny and 2.1 s for Grandpa.
    /// </summary>
    public void GrannyCaughtYouBed()
    {
		if (Killed) return;
		Killed = true;
		StartCoroutine(DeathCountBed(1.6f));
        ResetEnemyRecovery();
        LookAtGranny = IsJumpscared = true;
	}

	public void GrandpaCaughtYouBed()
	{
		if (Killed) return;
		Killed = true;
		StartCoroutine(DeathCountBed(2.1f));
        ResetEnemyRecovery();
        LookAtGrandpa = IsJumpscared = true;
	}

    /// <summary>
    /// Hides both E objects and runs PickRay's death action, then deactivates the player and the
    /// main and text UI.
    /// </summary>
    void HidePlayerAfterDeath()
    {
        if (E1 != null) E1.SetActive(false);
        if (E2 != null) E2.SetActive(false);
        if (PickRay != null) PickRay.DeathAction();
        if (Player != null) Player.SetActive(false);
        if (UIMain != null) UIMain.SetActive(false);
        if (TextUI != null) TextUI.SetActive(false);
    }

    /// <summary>
    /// Clears the teddy hunt's always-angry flags, resets enemy recovery and stops whichever AIs
    /// the saved settings enable: Granny on 1, Grandpa on 1 or 2. It also marks DiedOnce and turns
    /// the flashlight off if it is saved as on.
    /// </summary>
    void StopEnemiesAndFlashlight()
    {
        if (TH != null) TH.AlwaysAngry1 = TH.AlwaysAngry2 = false;
        ResetEnemyRecovery();

        if (PlayerPrefs.GetInt("Granny") == 1 && Granny != null)
        {
            AI_Granny ai = Granny.GetComponent<AI_Granny>();
            if (ai != null) ai.StopAI();
        }
        int grandpaMode = PlayerPrefs.GetInt("Grandpa");
        if ((grandpaMode == 1 || grandpaMode == 2) && Grandpa != null)
        {
            AI_Grandpa ai = Grandpa.GetComponent<AI_Grandpa>();
            if (ai != null) ai.StopAI();
        }
        if (Escapedo != null) Escapedo.DiedOnce = true;
        if (Days != null && Days.FlashActiv != null) Days.FlashActiv.SetActive(false);
        if (PlayerPrefs.GetInt("FlashLightIsOn") == 1 && FLM != null) FLM.DisableFlashlightStatus();
    }

    /// <summary>
    /// Resets every bed, car and coffin proximity flag, plus this class's in-bed, in-coffin and
    /// mom-hiding flags.
    /// </summary>
    void ClearHidingPositions()
    {
        BedHide[] beds = { BedHide1, BedHide2, BedHide3 };
        for (int i = 0; i < beds.Length; i++)
        {
            if (beds[i] == null) continue;
            beds[i].InBed = false;
            beds[i].NearBed = false;
        }
        if (CarHide != null) CarHide.NearCar = false;
        if (CoffinHide1 != null) CoffinHide1.NearCoffin = false;
        if (CoffinHide2 != null) CoffinHide2.NearCoffin = false;
        InBed1 = InBed2 = InBed3 = InCoffinBackyard = InCoffinAttic = false;
        HidingFromMom = false;
    }

    /// <summary>
    /// Mom death: Killed blocks repeats, the mom player object replaces the hidden player, and
    /// MomDeathCount finishes the death after 9 s. NormalSee is set true here, where ragdoll deaths
    /// set it false.
    /// </summary>
    public void MomDeath()
    {
        if (Killed) return;
        Killed = true;
        HidePlayerAfterDeath();
        if (MomPlayer != null) MomPlayer.SetActive(true);
        HidingFromMom = InBed1 = InCoffinBackyard = InCoffinAttic = false;
        StartCoroutine(MomDeathCount());
        StopEnemiesAndFlashlight();
        if (ScreenEffects != null) ScreenEffects.NormalSee = true;
    }

    public void KnockDeath()
    {
        BeginRagdollDeath(true);
    }

    public void NormalDeath()
    {
        BeginRagdollDeath(false);
    }

    /// <summary>
    /// Shared by KnockDeath (true) and NormalDeath (false). A knock death uses SpawnRagdollPos2 and
    /// may spatter blood at the camera, while a normal death uses SpawnRagdollPos; DeathCount
    /// finishes after 5 s.
    /// </summary>
    void BeginRagdollDeath(bool knock)
    {
        if (Killed) return;
        Killed = true;

        HidePlayerAfterDeath();
        ResetEnemyRecovery();

        if (ScreenEffects != null && ScreenEffects.BloodScreenHit != null)
            ScreenEffects.BloodScreenHit.gameObject.SetActive(true);

        Transform bodySpot = knock ? SpawnRagdollPos2 : SpawnRagdollPos;
        if (RagdollPlayer != null && bodySpot != null)
            Instantiate(RagdollPlayer, bodySpot.position, bodySpot.rotation);

        StartCoroutine(DeathCount());

        if (ScreenEffects != null) ScreenEffects.NormalSee = false;

        ClearHidingPositions();

        StopEnemiesAndFlashlight();

        if (knock && CanBloodSpatter && BloodSpatterHit != null && CameraPivot != null)
            Instantiate(BloodSpatterHit, CameraPivot.transform.position, BloodSpatterHit.transform.rotation);
    }

    /// <summary>
    /// Spawns a ragdoll at SpawnRagdollPos2 that faces the camera's horizontal forward direction.
    /// </summary>
    public void SpawnRagdoll()
    {
        if (CameraPivot == null || RagdollPlayer == null || SpawnRagdollPos2 == null) return;
        Vector3 dir = CameraPivot.transform.forward;
        dir.y = 0f;
        // Looking straight up or down flattens forward to zero, so the player's forward is used
        // instead.
        if (dir.sqrMagnitude < 0.0001f && Player != null) dir = Player.transform.forward;
        Instantiate(RagdollPlayer, SpawnRagdollPos2.position, Quaternion.LookRotation(dir));
    }

    /// <summary>
    /// Common end of every death sequence: mom marks a mom death and bed marks a bed death.
    /// </summary>
    void FinishDeath(bool mom, bool bed)
    {
        ClearHidingPositions();

        LookAtGranny = LookAtGrandpa = LookAtSpider = IsJumpscared = false;
        if (Days != null) Days.StartNew();
        // Killed is cleared only after Days.StartNew, and from then on the death methods accept a
        // new death.
        Killed = false;

        if (ScreenEffects != null)
        {
            ScreenEffects.NormalSee = false;
            if (ScreenEffects.BloodBitenScreen != null)
                ScreenEffects.BloodBitenScreen.gameObject.SetActive(false);
            // Blinded is left as it is after a mom death; only the other deaths clear it.
            if (!mom)
                ScreenEffects.Blinded = false;
        }

        if (mom) HidingFromHouseEnemy = false;

        ClosetUnhid[] closets = { CUnh1, CUnh2, CUnh3, CUnh4 };
        for (int i = 0; i < closets.Length; i++)
            if (closets[i] != null) closets[i].Hid = false;

        if (HV != null) HV.HidingOnTop = false;
        if (EyesGranny != null) EyesGranny.PlayerSpotted = false;
        if (EyesGrandpa != null) EyesGrandpa.PlayerSpotted = false;

        // Bed deaths never pass through StopEnemiesAndFlashlight, so the flashlight is turned off
        // here if it is saved as on.
        if (bed && PlayerPrefs.GetInt("FlashLightIsOn") == 1 && FLM != null)
            FLM.DisableFlashlightStatus();
        // Only ragdoll deaths restore the player-enemy collisions through PVE.
        if (!mom && !bed && PVE != null) PVE.TurnBackOn();
    }

    /// <summary>
    /// Waits 3.5 s, fades to black over 1 s, then finishes at 5 s.
    /// </summary>
    IEnumerator DeathCount()
    {
        yield return new WaitForSeconds(3.5f);
        if (BlackScreen != null) BlackScreen.CrossFadeAlpha(1, 1f, false);
        yield return new WaitForSeconds(1.5f);
        FinishDeath(false, false);
    }

	/// <summary>
	/// The full sequence takes delay + 4.01 s; for example, 1.6 gives 5.61 s.
	/// </summary>
	IEnumerator DeathCountBed(float delay)
	{
        IsJumpscared = true;
		yield return new WaitForSeconds(delay);
		if (BlackScreen != null) BlackScreen.CrossFadeAlpha(1, 0.2f, false);
		yield return new WaitForSeconds(2f);
		// Reactivates the player for one 0.01 s wait so that DeathAction runs while it is active,
		// then hides it again.
		if (Player != null) Player.SetActive(true);
		if (PickRay != null) PickRay.DeathAction();
		yield return new WaitForSeconds(0.01f);
		if (Player != null) Player.SetActive(false);
		yield return new WaitForSeconds(2f);
        // After the second 2 s wait, each bed's DisableDeath runs before the shared finish.
        BedHide[] beds = { BedHide1, BedHide2, BedHide3 };
        for (int i = 0; i < beds.Length; i++)
            if (beds[i] != null) beds[i].DisableDeath();
        FinishDeath(false, true);
	}

	/// <summary>
	/// Waits 4.5 s, fades over 0.5 s, then waits 4.5 s more, so the finish comes at 9 s.
	/// </summary>
	IEnumerator MomDeathCount()
	{
		yield return new WaitForSeconds(4.5f);
		if (BlackScreen != null) BlackScreen.CrossFadeAlpha(1, 0.5f, false);
		yield return new WaitForSeconds(4.5f);
        FinishDeath(true, false);
	}
}
