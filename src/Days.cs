/*
 * Runs a game of up to six in-game days. Start reads the saved PlayerPrefs settings once to set up
 * scene objects, fog, skybox and audio clips, then runs the StartDays coroutine for the first day.
 * Each later day comes through StartNew, which either ends the game after the last day or
 * increments CurrentDay and runs StartDays again. StartDays waits, resets the house through
 * ResetForNewDay on days after the first, shows that day's title image while BeganDay drives the
 * fade in Update, plays the bed animation, then gives control back to the player and spawns the
 * enemies. Nearly every reference is null-checked or toggled through the SetActive helper, so
 * unassigned inspector fields are skipped.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Days : MonoBehaviour {
	public GameObject ShakeCam;
	public GameObject GroundC;
	public GameObject Player;
	public GameObject CamN;
	public Transform PositionPlayerBack;
	/// <summary>
	/// Day number starting at 1. StartDays treats 0 as 1, rounds the value, and stops early if the
	/// result is outside 1 to 6.
	/// </summary>
	public float CurrentDay;
	/// <summary>
	/// When set, the run lasts six days instead of five, and day 5 shows Text_Day5 instead of
	/// Text_Day5Final.
	/// </summary>
	public bool ExtraDay;
	public float FadeSpeedText;
	public Image BlackScreen;
	public AudioSource AudioHold;
	public AudioClip DayTextPopup;
	public Animation PlayerBedAnim;
	public GameObject BedNoise;
	public GameObject UIElements;
	public Image Text_Day1;
	public Image Text_Day2;
	public Image Text_Day3;
	public Image Text_Day4;
	public Image Text_Day5;
	public Image Text_Day5Final;
	public Image Text_Day6;
	/// <summary>
	/// True only during the 2-second window in StartDays while the day title is shown; while it
	/// holds, Update fades the title images toward opaque.
	/// </summary>
	public bool BeganDay;
	public GameObject Day4Blood;
	public GameObject BedBlood;
	public AudioClip HuntClassic, HuntDefault, HuntG2, HuntG3;
	public AudioClip HuntDefaultNM, HuntG2NM, HuntG3NM;
	public AudioClip OutNM;
	public AudioClip SeeNM;
	public AudioSource SeeEnemy, HuntSource, IGSource, OutSource;
	public GameObject SpiderAtticSpray, SpiderMomSpray;
	public SkinnedMeshRenderer SpiderAtticSMR, SpiderMomSMR;
	public GameObject SpiderWall, SpiderWebs;
	public AudioClip BGNM;
	public GameObject PauseManager;
	public GameObject OldWater;
	public GameObject NMStuff;
	public Material Normal;
	public Material NM;
	public GameObject BatteryMain;
	public GameObject CodeMain;
	public GameObject Codes;
	public GameObject Batteries;
	public GameObject NormalLock;
	public GameObject ExtremeLock;
	public GameObject HardLock;
	public GameObject EasyFeature;
	public GameObject NormalFeature;
	public GameObject ExtremeFeature;
	public GameObject ImpossibleFeature;
	public GameObject HollowFeature;
	public GameObject Texts;
	public BGManager BGManager;
	public ScreenEffects ScreenEffects;
	public Exit_SC Exit_SC;
	public PickRay RayPick;
	public AnimatedStuff Drawer1, Drawer2, Drawer3, Drawer4, Drawer5, Drawer6, Drawer7, Drawer8;
	public AnimatedStuff Closet1, Closet2, Closet3;
	public AnimatedStuff Door1, Door2, Door3, Door4, Door5, Door6, Door7, Door8, Door9, Door10, Door11, Door12;
	public AnimatedStuff Fridge;
	public AnimatedStuff Cabinet1, Cabinet2, Cabinet3, Cabinet4, Cabinet5, Cabinet6;
	public AnimatedStuff Dulap1, Dulap2, Dulap3, Dulap4;
	public AnimatedStuff Locker;
	public AnimatedStuff Playhouse;
	public AnimatedStuff OldCabinet;
	public EnemyController EC;
	public Furniture Furni;
	public RayRemoveTraps RemoveRay;
	/// <summary>
	/// Shared alpha of all day title images, kept between 0 and 1 by Update. At 2 per second, a
	/// full fade takes half a second.
	/// </summary>
	public float ValueFade;

	public GameObject BCam1, BCam2, BCam3;
	public ParticleSystem PepperEffect;
	public ParticleSystem PepperEffectGranny;
	public NavMeshObstacle ObstacleSauna;
	public Gameovers GOvers;
	public GameObject NMStuff2;
	public GameObject NoiseTRN;
	public GameObject FlashActiv;
	public ftLightmapsStorage ftLS;
	public GameObject NumberPads;
	public GameObject PepperSpray;
	public GameObject ClosetDoor1, ClosetDoor2;
	public TriggerFall BathroomFallHatch;
	public GameObject BackyardBoxDoor, CoffinBackyard;
	public BackdoorManage BackdoorManag;
	public GameObject LightBulbs;
	public GameObject AmmoSetSh2;
	public GameObject Bed1HideTrigger, Bed2HideTrigger, Bed3HideTrigger;
	public GameObject Dart1, Dart2;
	public GameObject Webs;
	public GameObject[] SpidersHallo;
	public GameObject GridExtreme;
	public GameObject[] GridImpossible;

	/// <summary>
	/// ConfigureRun finishes synchronously first, so the IGSource and OutSource clips are already
	/// swapped when StartDays later activates those sources.
	/// </summary>
	void Start() {
		ConfigureRun();
		StartCoroutine(StartDays());
	}

	void ConfigureRun() {
		// Missing keys fall back to difficulty 1 and CURVERSION 8. The EL flag only counts when
		// CURVERSION is at least 3.
		int diff = PlayerPrefs.GetInt("Diff", 1);
		int curVersion = PlayerPrefs.GetInt("CURVERSION", 8);
		bool extreme = PlayerPrefs.GetInt("EL", 0) == 1 && curVersion >= 3;

		// With the Arachno setting on, the spider meshes, webs and wall are hidden and the two
		// spray objects are shown.
		if (PlayerPrefs.GetInt("Arachno", 0) == 1) {
			SetActive(SpiderWebs, false);
			SetActive(SpiderWall, false);
			SetActive(Webs, false);
			if (SpiderAtticSMR != null) {
				SpiderAtticSMR.enabled = false;
			}
			if (SpiderMomSMR != null) {
				SpiderMomSMR.enabled = false;
			}
			if (SpidersHallo != null) {
				foreach (GameObject spider in SpidersHallo) {
					SetActive(spider, false);
				}
			}
			SetActive(SpiderMomSpray, true);
			SetActive(SpiderAtticSpray, true);
		}

		// Lock setup takes one of three paths. The EL path turns on all three locks plus codes and
		// batteries. CURVERSION 2 or lower turns on Codes, turns off ExtremeLock and HardLock, and
		// hides GridExtreme from difficulty 3 and GridImpossible from 4. Otherwise each difficulty
		// adds more; for example, difficulty 2 turns on HardLock, Codes and Batteries and hides
		// ExtremeLock.
		if (extreme) {
			SetActive(ExtremeLock, true);
			SetActive(HardLock, true);
			SetActive(NormalLock, true);
			SetActive(Codes, true);
			SetActive(Batteries, true);
		} else if (curVersion <= 2) {
			SetActive(Codes, true);
			SetActive(ExtremeLock, false);
			SetActive(HardLock, false);
			if (diff >= 3) {
				SetActive(GridExtreme, false);
			}
			if (diff >= 4 && GridImpossible != null) {
				foreach (GameObject grid in GridImpossible) {
					SetActive(grid, false);
				}
			}
		} else {
			if (diff == 0) {
				SetActive(NormalLock, false);
				SetActive(ExtremeLock, false);
				SetActive(HardLock, false);
			}
			if (diff == 1) {
				SetActive(Codes, true);
				SetActive(ExtremeLock, false);
				SetActive(HardLock, false);
			}
			if (diff == 2) {
				SetActive(HardLock, true);
				SetActive(Codes, true);
				SetActive(Batteries, true);
				SetActive(ExtremeLock, false);
			}
			if (diff >= 3) {
				SetActive(ExtremeLock, true);
				SetActive(HardLock, true);
				SetActive(Codes, true);
				SetActive(Batteries, true);
				// Difficulties 3 and 4 hide NoiseTRN; difficulty 5 leaves it in whatever state the
				// scene has.
				if (diff < 5) {
					SetActive(NoiseTRN, false);
				}
			}
		}

		if (diff == 0) {
			SetActive(NormalFeature, false);
		}
		if (diff == 2) {
			SetActive(EasyFeature, false);
		}
		// ExtremeFeature is shown from difficulty 3 up and ImpossibleFeature from 4 up. Both are
		// explicitly hidden below those levels.
		SetActive(ExtremeFeature, diff >= 3);
		SetActive(ImpossibleFeature, diff >= 4);

		// From difficulty 3, NormalFeature is hidden. EasyFeature is hidden only on the EL path or
		// when CURVERSION exceeds 2.
		if (diff >= 3) {
			if (extreme || curVersion > 2) {
				SetActive(EasyFeature, false);
			}
			SetActive(NormalFeature, false);
		}
		// Difficulty 5 shows HollowFeature and hides the objects listed below. The bathroom hatch
		// and its child SoundTrigger are disabled as components, not deactivated, so their objects
		// stay in the scene.
		if (diff == 5) {
			SetActive(HollowFeature, true);
			GameObject[] hollowHidden = {
				PepperSpray,
				ClosetDoor1,
				ClosetDoor2,
				BackyardBoxDoor,
				CoffinBackyard,
				Bed1HideTrigger,
				Bed2HideTrigger,
				Bed3HideTrigger,
				AmmoSetSh2,
				Dart1,
				Dart2
			};
			foreach (GameObject item in hollowHidden) {
				SetActive(item, false);
			}
			if (BathroomFallHatch != null) {
				BathroomFallHatch.enabled = false;
				SoundTrigger innerSt = BathroomFallHatch.GetComponentInChildren<SoundTrigger>();
				if (innerSt != null) {
					innerSt.enabled = false;
				}
			}
		}
		// NumberPads stay only on the EL path or when CURVERSION is exactly 8, its default.
		if (!extreme && curVersion != 8) {
			SetActive(NumberPads, false);
		}

		// Difficulty 3 or higher forces dark mode whatever the Dark setting is. Fog ends at 6 for
		// difficulty 3, at 7.4 for 4 and up, and at 13.5 when only the Dark setting applies.
		bool darkMode = diff >= 3 || PlayerPrefs.GetInt("Dark", 0) == 1;
		RenderSettings.fog = darkMode;
		if (darkMode) {
			RenderSettings.fogEndDistance = diff == 3 ? 6 : (diff >= 4 ? 7.4f : 13.5f);
		}

		bool nightmareMode = PlayerPrefs.GetInt("Textures", 0) == 1;
		int chaseMode = PlayerPrefs.GetInt("Chase", 0);
		if (HuntSource != null) {
			// Chase values 3 and 2 pick their own clips in both modes. Value 1 picks HuntClassic
			// only outside nightmare mode. Any other value, and 1 in nightmare mode, falls back to
			// the default clip of that mode.
			HuntSource.clip = nightmareMode
				? (chaseMode == 3 ? HuntG3NM : chaseMode == 2 ? HuntG2NM : HuntDefaultNM)
				: (chaseMode == 3 ? HuntG3 : chaseMode == 2 ? HuntG2 : chaseMode == 1 ? HuntClassic : HuntDefault);
			// The raised pitch goes only with HuntClassic.
			if (!nightmareMode && chaseMode == 1) {
				HuntSource.pitch = 1.1f;
			}
		}

		// Dark mode clears the skybox, so the NM and Normal materials only apply when fog is off.
		RenderSettings.skybox = darkMode ? null : (nightmareMode ? NM : Normal);
		if (nightmareMode) {
			if (IGSource != null) {
				IGSource.clip = BGNM;
			}
			if (PepperEffect != null) {
				ParticleSystem.MainModule main = PepperEffect.main;
				main.startColor = Color.red;
			}
			if (PepperEffectGranny != null) {
				ParticleSystem.MainModule main = PepperEffectGranny.main;
				main.startColor = Color.red;
			}
			if (SeeEnemy != null) {
				SeeEnemy.clip = SeeNM;
			}
			if (OutSource != null) {
				OutSource.clip = OutNM;
				// OutSource stays off here and is only turned back on near the end of StartDays.
				SetActive(OutSource.gameObject, false);
			}
			SetActive(NMStuff, true);
			SetActive(OldWater, false);
		}
		if (PlayerPrefs.GetInt("LightsHouse", 0) == 1) {
			SetActive(LightBulbs, true);
			AddBulbSpotLights();
		}
		// Nightmare fog needs both the nightmare textures setting and the NightmareFog setting.
		if (nightmareMode && PlayerPrefs.GetInt("NightmareFog", 0) == 1) {
			EnableNightmareFog();
		}
	}

	void EnableNightmareFog() {
		// Without a player transform to follow, the fog setup is skipped.
		if (Player == null) {
			return;
		}
		NightmareFogFollow.Setup(NMStuff, Player.transform);
	}

	void Update() {
		// Alpha moves up while BeganDay is true and down otherwise, at 2 per second. For example,
		// 0.3 s with BeganDay true takes it from 0 to 0.6.
		ValueFade = Mathf.Clamp01(ValueFade + (BeganDay ? 2f : -2f) * Time.deltaTime);
		// All seven images share one alpha, so whichever title StartDays activated fades in and
		// out with it.
		Image[] dayImages = DayImages();
		foreach (Image image in dayImages) {
			if (image != null) {
				image.color = new Color(1f, 1f, 1f, ValueFade);
			}
		}
		// Pressing B while the bed object is active and the game is not paused sets time scale to
		// 15. This also speeds up the scaled WaitForSeconds in StartDays, which sets time scale
		// back to 1 when the day begins.
		if (PlayerBedAnim != null && PlayerBedAnim.transform.parent != null && PlayerBedAnim.transform.parent.gameObject.activeSelf && !Paused.IsPaused && Input.GetKeyDown(KeyCode.B)) {
			Time.timeScale = 15f;
		}
		// Checked every frame: once a lock object is deactivated, its matching main object is
		// hidden too.
		if (NormalLock != null && !NormalLock.activeSelf) {
			SetActive(CodeMain, false);
		}
		if (HardLock != null && !HardLock.activeSelf) {
			SetActive(BatteryMain, false);
		}
	}


	public void StartNew() {
		// Exact float compare. With ExtraDay the run ends after day 6, otherwise after day 5. Any
		// other day is incremented and the day sequence restarts.
		if (CurrentDay == (ExtraDay ? 6f : 5f)) {
			if (GOvers != null) {
				GOvers.GameOverCall();
			}
		} else {
			CurrentDay++;
			StartCoroutine(StartDays());
		}
		// The fall duration and DeathFall flag are reset whether or not the game just ended.
		FallingHolder falling = Player != null ? Player.GetComponent<FallingHolder>() : null;
		if (falling != null) {
			falling.FallDurationHold = 1f;
			falling.DeathFall = false;
		}
		// CrawlFaster is called only while the enemy controller reports PutDownMom.
		if (EC != null && EC.PutDownMom) {
			EC.CrawlFaster();
		}
	}


	public IEnumerator StartDays() {
		// Timeline in scaled seconds: a 2 s wait, the reset, 3 s, the title faded in for 2 s, the
		// bed animation with a 2.5 s black screen fade, then 10.5 s before control returns. That
		// is 17.5 s in all.
		yield return new WaitForSeconds(2);
		Cursor.visible = false;
		if (CurrentDay == 0) {
			CurrentDay = 1;
		}

		// Rounding turns the float day into an index. Days outside 1 to 6 end the coroutine before
		// the house is reset.
		int day = Mathf.RoundToInt(CurrentDay);
		if (day < 1 || day > 6) {
			yield break;
		}

		if (day > 1) {
			ResetForNewDay(day);
		}

		yield return new WaitForSeconds(3);
		// Day 5 has two titles depending on ExtraDay. Other days index DayImages, where day 6 maps
		// to index 6 because index 5 holds the final day 5 title. For example, day 3 uses index 2,
		// Text_Day3.
		Image dayText = day == 5
			? (ExtraDay ? Text_Day5 : Text_Day5Final)
			: DayImages()[day == 6 ? 6 : day - 1];
		if (AudioHold != null && DayTextPopup != null) {
			AudioHold.PlayOneShot(DayTextPopup);
		}
		if (dayText != null) {
			SetActive(dayText.gameObject, true);
		}

		BeganDay = true;
		yield return new WaitForSeconds(2);
		BeganDay = false;

		if (day == 1) {
			SetActive(NMStuff2, false);
		}
		SetActive(BedNoise, true);
		if (IGSource != null) {
			SetActive(IGSource.gameObject, true);
		}
		if (PlayerBedAnim != null) {
			// Days 1 and 6 use PlayerInBed, days 2 and 3 PlayerInBed2, and days 4 and 5
			// PlayerInBed3.
			PlayerBedAnim.CrossFade(day == 1 || day == 6
				? "PlayerInBed"
				: day <= 3 ? "PlayerInBed2" : "PlayerInBed3");
		}
		if (BlackScreen != null) {
			BlackScreen.CrossFadeAlpha(0, 2.5f, false);
		}

		yield return new WaitForSeconds(10.5f);
		if (OutSource != null) {
			SetActive(OutSource.gameObject, true);
		}
		if (dayText != null) {
			SetActive(dayText.gameObject, false);
		}
		// Hiding the bed object also stops Update from accepting the B key.
		if (PlayerBedAnim != null && PlayerBedAnim.transform.parent != null) {
			SetActive(PlayerBedAnim.transform.parent.gameObject, false);
		}
		SetActive(BedNoise, false);
		SetActive(Player, true);
		SetActive(UIElements, true);
		SetActive(PauseManager, true);
		if (day > 1) {
			SetActive(Texts, true);
		}
		// On day 2 the T_NeedShit object is shown, TextManager.Add runs, and the text is then
		// replaced with a fixed line.
		if (day == 2 && RayPick != null && RayPick.T_NeedShit != null) {
			GameObject obj = RayPick.T_NeedShit;
			SetActive(obj, true);
			TextManager text = obj.GetComponent<TextManager>();
			if (text != null) {
				text.Add();
			}
			TMP_Text textMesh = obj.GetComponent<TMP_Text>();
			if (textMesh != null) {
				textMesh.text = "I have to leave this house";
			}
		}

		// Caught flags are cleared and enemies spawned before time scale returns to 1, which
		// undoes any B-key speed-up.
		DisableCaught();
		SpawnEnemies();
		Time.timeScale = 1f;
		if (EC != null) {
			EC.SlendrinaSpawn();
		}
	}


	/// <summary>
	/// Order matters: StartDays indexes this array by day, and Update fades every entry.
	/// </summary>
	Image[] DayImages() {
		return new Image[] {
			Text_Day1,
			Text_Day2,
			Text_Day3,
			Text_Day4,
			Text_Day5,
			Text_Day5Final,
			Text_Day6
		};
	}

	/// <summary>
	/// Runs inside StartDays only for days 2 to 6, before the title appears.
	/// </summary>
	void ResetForNewDay(int day) {
		if (ObstacleSauna != null) {
			ObstacleSauna.carving = false;
		}
		SetActive(BCam1, false);
		SetActive(BCam2, false);
		SetActive(BCam3, false);
		SetActive(UIElements, false);
		// Day4Blood is switched on from day 4 onward; BedBlood is switched on only when day 4
		// starts.
		if (day >= 4) {
			SetActive(Day4Blood, true);
		}
		if (day == 4) {
			SetActive(BedBlood, true);
		}
		if (EC != null) {
			// Spawn checks are set to the second floor alone.
			if (EC.SpawnCheck != null) {
				EC.SpawnCheck.Floor1 = false;
				EC.SpawnCheck.Floor2 = true;
				EC.SpawnCheck.CellarFloor = false;
				EC.SpawnCheck.OldHouseFloor = false;
			}
			EC.GrannyKilled = false;
			if (EC.SDeath != null) {
				EC.SDeath.GrannyPresence = false;
				EC.SDeath.GrandpaPresence = false;
			}
			if (EC.GrannyGoneText != null) {
				SetActive(EC.GrannyGoneText.gameObject, false);
			}
			if (EC.GrandpaGoneText != null) {
				SetActive(EC.GrandpaGoneText.gameObject, false);
			}
		}

		// Cleanup runs before EnemyRearrange: ragdolls, noise objects and trap objects are
		// destroyed, and doors and furniture are reset first.
		KillRagdolls();
		DoorsClose();
		if (Furni != null) {
			Furni.CleanUp();
		}
		NoiseObjectsKilled();
		if (RemoveRay != null) {
			RemoveRay.Trapped = false;
		}
		CamFOVReset();
		if (ScreenEffects != null) {
			ScreenEffects.Hurt = false;
			ScreenEffects.Blood = 0f;
			if (ScreenEffects.BloodScreenHit != null) {
				SetActive(ScreenEffects.BloodScreenHit.gameObject, false);
			}
		}
		if (EC != null) {
			EC.EnemyRearrange();
		}
		if (Exit_SC != null) {
			Exit_SC.StopNewDay();
		}
		if (BGManager != null) {
			BGManager.InHouse = true;
			BGManager.InOutside = false;
			BGManager.InAttic = false;
			BGManager.InCellar = false;
			if (BGManager.HouseMusic != null) {
				SetActive(BGManager.HouseMusic.gameObject, true);
			}
		}
		if (GroundC != null) {
			GroundC.transform.localPosition = new Vector3(0f, -0.424f, 0f);
		}
		if (ShakeCam != null) {
			ShakeCam.transform.localPosition = new Vector3(0f, 1.794f, 0f);
		}
		if (Player != null) {
			// An enabled CharacterController can override a direct transform move. It is therefore
			// disabled for the teleport, given its standing size, and then restored to its earlier
			// enabled state.
			CharacterController controller = Player.GetComponent<CharacterController>();
			bool controllerWasEnabled = controller != null && controller.enabled;
			if (controller != null) {
				controller.enabled = false;
			}
			if (PositionPlayerBack != null) {
				Player.transform.position = PositionPlayerBack.position;
				Player.transform.rotation = PositionPlayerBack.rotation;
			}
			if (controller != null) {
				controller.center = new Vector3(0f, 0.63f, 0f);
				controller.height = 2.45f;
				controller.enabled = controllerWasEnabled;
			}
			CrouchHolder crouch = Player.GetComponent<CrouchHolder>();
			if (crouch != null) {
				crouch.IsCrouched = false;
				crouch.isCrouching = false;
				crouch.Starter = true;
				crouch.Disabled = false;
			}
			MobileFPS movement = Player.GetComponent<MobileFPS>();
			if (movement != null) {
				movement.InWeb = false;
				movement.InElev = false;
				movement.ResetRotation();
				movement.isAllowedToMove = true;
				movement.IsCrouched = false;
				movement.AbleToMove = true;
				movement.CamK = true;
			}
		}
		// Reactivating the bed object lets StartDays play the bed animation and lets Update accept
		// the B key again.
		if (PlayerBedAnim != null && PlayerBedAnim.transform.parent != null) {
			SetActive(PlayerBedAnim.transform.parent.gameObject, true);
		}
	}

	void SpawnEnemies() {
		if (EC == null) {
			return;
		}
		// Granny spawns if her setting is on, which is the default. She is forced on from
		// difficulty 3, and the setting is written back as 1. GrannyWP 1 enables her crossbow and
		// 2 her spray.
		if (PlayerPrefs.GetInt("Granny", 1) == 1 || PlayerPrefs.GetInt("Diff", 1) >= 3) {
			PlayerPrefs.SetInt("Granny", 1);
			EC.SpawnGranny();
			AI_Granny granny = EC.Granny != null ? EC.Granny.GetComponent<AI_Granny>() : null;
			if (granny != null) {
				if (PlayerPrefs.GetInt("GrannyWP", 0) == 1) {
					SetActive(granny.Crossbow, true);
				}
				if (PlayerPrefs.GetInt("GrannyWP", 0) == 2) {
					SetActive(granny.Spray, true);
				}
			}
		}
		int grandpa = PlayerPrefs.GetInt("Grandpa", 0);
		// Grandpa setting 1 spawns him; 2 enables the shotgun and then spawns him. Other values
		// spawn nothing.
		if (grandpa == 1 || grandpa == 2) {
			if (grandpa == 2) {
				SetActive(EC.ShotgunGrandpa, true);
			}
			EC.SpawnGrandpa();
		}
	}


	/// <summary>
	/// Asks each listed animated object to close; unassigned slots are skipped.
	/// </summary>
	public void DoorsClose() {
		AnimatedStuff[] doors = {
			Drawer1,
			Drawer2,
			Drawer3,
			Drawer4,
			Drawer5,
			Drawer6,
			Drawer7,
			Drawer8,
			Closet1,
			Closet2,
			Closet3,
			Door1,
			Door2,
			Door3,
			Door4,
			Door5,
			Door6,
			Door7,
			Door8,
			Door9,
			Door10,
			Door11,
			Door12,
			Fridge,
			Cabinet1,
			Cabinet2,
			Cabinet3,
			Cabinet4,
			Cabinet5,
			Cabinet6,
			Dulap1,
			Dulap2,
			Dulap3,
			Dulap4,
			Locker,
			Playhouse,
			OldCabinet
		};
		foreach (AnimatedStuff door in doors) {
			if (door != null) {
				door.AttemptClose();
			}
		}
	}


	public void NoiseObjectsKilled() {
		// Two similar tag spellings are both listed, so objects under either are destroyed.
		// FindGameObjectsWithTag returns only active objects, so inactive tagged objects remain.
		string[] noiseTags = { "noiseobject", "noiseobiect", "BearTrapActivated" };
		foreach (string noiseTag in noiseTags) {
			GameObject[] noises = GameObject.FindGameObjectsWithTag(noiseTag);
			foreach (GameObject noise in noises) {
				Destroy(noise);
			}
		}
	}


	public void KillRagdolls() {
		// Ragdolls are found by clone name; GameObject.Find only sees active objects. If a freeze
		// doll exists, the matching Freeze component destroys the ragdolls.
		if (GameObject.Find("GrannyFreezeDoll(Clone)") != null) {
			GameObject grannyFreeze = GameObject.Find("GrannyFreeze");
			Freeze_Granny freeze = grannyFreeze != null ? grannyFreeze.GetComponent<Freeze_Granny>() : null;
			if (freeze != null) {
				freeze.DestructionRagdolls();
			}
		}
		if (GameObject.Find("GrandpaFreezeDoll(Clone)") != null) {
			GameObject grandpaFreeze = GameObject.Find("TriggerBreakDoll");
			Freeze_Grandpa freeze = grandpaFreeze != null ? grandpaFreeze.GetComponent<Freeze_Grandpa>() : null;
			if (freeze != null) {
				freeze.DestructionRagdolls();
			}
		}

		GameObject[] shotgunGore = GameObject.FindGameObjectsWithTag("Shotgun2");
		foreach (GameObject gore in shotgunGore) {
			Destroy(gore);
		}

		string[] ragdolls = { "GrannyRagdoll(Clone)", "GranpaRagdoll(Clone)" };
		foreach (string ragdoll in ragdolls) {
			GameObject doll = GameObject.Find(ragdoll);
			if (doll != null) {
				Destroy(doll);
			}
		}
		// Destroys the first active object named after the weapon chosen by GrannyWP. With
		// GrannyWP 0, nothing is removed.
		if (PlayerPrefs.GetInt("Granny", 1) == 1 || PlayerPrefs.GetInt("Diff", 1) >= 3) {
			int grannyWeapon = PlayerPrefs.GetInt("GrannyWP", 0);
			GameObject weapon = grannyWeapon == 2 ? GameObject.Find("PepperSpray")
						: grannyWeapon == 1 ? GameObject.Find("Crossbow")
						: null;
			if (weapon != null) {
				Destroy(weapon);
			}
		}
	}

	//Deactivate caught status

	public void DisableCaught() {
		// Without an enemy controller there is nothing to clear.
		if (EC == null) {
			return;
		}
		AI_Granny granny = EC.Granny != null ? EC.Granny.GetComponent<AI_Granny>() : null;
		AI_Grandpa grandpa = EC.Grandpa != null ? EC.Grandpa.GetComponent<AI_Grandpa>() : null;
		if (granny != null) {
			granny.CaughtPlayer = false;
		}
		if (grandpa != null) {
			grandpa.CaughtPlayer = false;
		}
	}

	private void CamFOVReset() {
		Camera mainCam = CamN != null ? CamN.GetComponent<Camera>() : null;
		if (mainCam != null) {
			// The FOV setting defaults to 1 and is clamped to 0 to 7, giving 60 to 95 degrees; the
			// default gives 65.
			mainCam.fieldOfView = 60f + 5f * Mathf.Clamp(PlayerPrefs.GetInt("FOV", 1), 0, 7);
		}
	}

	/// <summary>
	/// Skips unassigned references and calls SetActive only when the state actually changes.
	/// </summary>
	static void SetActive(GameObject item, bool active) {
		if (item != null && item.activeSelf != active) {
			item.SetActive(active);
		}
	}

	void AddBulbSpotLights() {
		if (LightBulbs == null) {
			return;
		}
		// Includes inactive renderers. A renderer that already has a BulbSpotLight child is
		// skipped, so repeated calls add no duplicates.
		foreach (Renderer bulb in LightBulbs.GetComponentsInChildren<Renderer>(true)) {
			if (bulb.transform.Find("BulbSpotLight") != null) {
				continue;
			}
			GameObject lampObject = new GameObject("BulbSpotLight");
			// The light is parented first, then placed in world space 5 cm below the bulb's bounds
			// center and aimed straight down.
			lampObject.transform.SetParent(bulb.transform, false);
			lampObject.transform.position = bulb.bounds.center + Vector3.down * 0.05f;
			lampObject.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
			Light lamp = lampObject.AddComponent<Light>();
			lamp.type = LightType.Spot;
			lamp.spotAngle = 120f;
			lamp.innerSpotAngle = 60f;
			lamp.range = 7f;
			lamp.intensity = 1.3f;
			lamp.color = new Color(1f, 0.92f, 0.78f);
			lamp.shadows = LightShadows.None;
			lamp.renderMode = LightRenderMode.ForcePixel;
		}
	}
}
