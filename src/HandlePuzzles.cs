/*
 * Holds the state of many puzzle interactions as public flags and counters, and moves the scene
 * forward from them. The public methods each finish one interaction by setting a flag and enabling
 * objects, animations, sounds or physics. Update runs every frame: it copies winch, wheel, wire
 * and fuel values into transforms, materials and UI, fills the tank and winds the winch while
 * their flags are on, and slows the fan once the attic wire is cut. It also fires one-time
 * completions, each guarded by a done flag, and decides IsDoorFree from PlayerPrefs. The screw
 * counters are only read here; when one reaches its target, a coroutine drops or hides the screwed
 * part.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HandlePuzzles : MonoBehaviour
{
    public GameObject NoiseObj;

    #region CarPuzzle
    /// <summary>
    /// Becomes true once FuelMeter reaches 1. From then on Update keeps the fill sound off and
    /// closes the tank lid if it is still open.
    /// </summary>
    public bool TankFuelled;
    public float SpeedFill = 0.1f;
    public Days Days;
    public GameObject Pic1;
    public GameObject Pic2;
    public GameObject Pic3;
    public GameObject Pic4;
    public Animation GaragePort;
    public AudioSource AudioGP;
    public GameObject HangLockPort;
    public bool openedPort;
    public bool usedPadlockForPort;
    /// <summary>
    /// Fill fraction from 0 to 1, copied into FuelMeterUI.fillAmount every frame. With SpeedFill at
    /// 0.1, going from 0 to 1 takes about 10 seconds of FillingTank.
    /// </summary>
    public float FuelMeter;
    public Image FuelMeterUI;
    public Animation FuelTank;
    public bool OpenedTank;
    public bool FillingTank;
    public GameObject FillSound;
    public GameObject PlacedSparkplug;
    public bool usedSparkPlug;
    public GameObject EnginePartPlace;
    public bool PlacedEnginePart;
    public float SkruvEngine;
    public GameObject CarBatteryInPlace;
    public bool PlacedCarBattery;
    public GameObject Sparking1;
    public GameObject Sparking2;
    public GameObject Sparking3;
    public GameObject Sparking4;
    public GameObject ChargeSpark1;
    public GameObject ChargeSpark2;
    public GameObject ChargeSpark3;
    public GameObject ChargeSpark4;
    public TMP_Text YesStatus;
    public bool IsRecharging;
    public bool RechargedRobot;
    public GameObject FusePlaced;
    public bool fuseInPlace;
    public GameObject DataUSBPlaced;
    public Renderer LightPC;
    public GameObject NoDataT;
    public GameObject YesDataT;
    public bool PlacedUSB;
    public float RechargedSites;
    public GameObject DoorPanel;
    public bool usedElecKey;
    public Renderer LightRemote;
    public GameObject HandleIn;
    public GameObject HandleOut;
    public GameObject SoundEffectRemote;
    public GameObject SmallDoor;
    public bool usedRemote;
    public GameObject P1;
    public GameObject P2;
    public GameObject P3;
    public GameObject DoneShotgun;
    public bool GotShotgun;
    public AnimatedStuff CarTrunk;
    public bool UsedCarKey;
    #endregion

    #region Outside
    public GameObject MetalRust;
    public float ScrewsOldHouse;
    public bool ScrewedOldHouse;
    public GameObject SlidingDoorAttic;
    public GameObject AtticLockPlace;
    public bool UsedSpecialKey;
    public AI_Grandpa Grandpa;
    public Transform NewNavGranpa;
    public GameObject LekhusHolder;
    public GameObject Cogwheel1;
    public GameObject Cogwheel2;
    public GameObject G1;
    public GameObject G2;
    public GameObject G3;
    public GameObject G4;
    public GameObject G5;
    public GameObject G1N;
    public GameObject G2N;
    public GameObject G3N;
    public GameObject G4N;
    public GameObject G5N;
    public bool PlacedCogwheels;
    public GameObject CollLekhus;
    public GameObject MelonPlace;
    public bool PlacedMelon;
    public GameObject LekhusPadlock;
    public AnimatedStuff LekhusDoor;
    public bool usedPlayhouseKey;
    public GameObject WheelHold;
    /// <summary>
    /// Together with ValueWinchZ, ValueHinkCurrentY, ValueWireY and ScaleBarbWire, this is written
    /// into the winch transforms every frame, so changing these fields moves the parts directly.
    /// </summary>
    public float WheelCurrentValZ;
    public float SpeedWheelMain = 25;
    public GameObject Hink;
    public float ValueHinkCurrentY = -30.87071f;
    public float HinkGetSpeed = 4;
    public GameObject WinchHandleThere;
    public GameObject SoundEffectWinch;
    public float ValueWinchZ = -0.000001707547f;
    public float ValueWireY = 4.431982f;
    /// <summary>
    /// The winch counts as fully up once ScaleBarbWire falls to this value. Starting from 6.593704
    /// at 5 per second, that takes about 1.1 seconds of RotatingWinch.
    /// </summary>
    public float MaxBarbScale = 1.089923f;
    public float MaxBarbPos = 4.3895f;
    public GameObject Barbwire;
    public float SpeedBarbWire = 10;
    public float ScaleBarbWire = 6.593704f;
    public float SpeedBarbWireScaleSpeed = 5;
    public float BarbSpedUp = 1;
    public Renderer Barb;
    /// <summary>
    /// Horizontal tiling of the wire texture. It shrinks while the winch turns so the texture stays
    /// in step with the shortening wire.
    /// </summary>
    public float Tilling1 = 1;
    public float SpeedRevTilling = 0.1f;
    public float SpeedWinchHandle = 50;
    public float MaxBarbwire = 36.28f;
    public bool IsUpFully;
    public bool RotatingWinch;
    public GameObject Fan;
    public AudioSource FanAudio;
    public GameObject FanCollider;
    public GameObject AtticCable;
    public GameObject AtticCableB;
    /// <summary>
    /// Z rotation of the fan. Update applies it and then advances it by SpeedRotateFan per second.
    /// </summary>
    public float FanRotation;
    public float SpeedRotateFan = 3;
    public float FanStopSpeed = 10;
    public bool RotateFan = true;
    public bool CutAtticWire;
    #endregion

    #region GunLocker
    public GameObject CrossBowStuff;
    public Animation CrossBowDoor;
    public GameObject WeaponCrossbow;
    public GameObject[] DartsWeapon;
    public bool UsedWPKey;
    public Animation Bookshelf;
    public Animation SwitchBookshelf;
    public GameObject BookPlaced;
    public EnemyController EnemyController;
    public GameObject SafeDoorAnim;
    public bool UsedSafeKey;
    public bool IsDoorFree;
    public Renderer L1;
    public Renderer L2;
    public bool UsedMaster;
    public GameObject Cable1;
    public GameObject Cable2;
    public GameObject Cable1B;
    public GameObject Cable2B;
    public bool CutWire1;
    public bool CutWire2;
    public GameObject EXLock;
    public GameObject EXUnlock;
    public bool ScrewedSwitchEX;
    public float ScrewsSwitchEX;
    public GameObject PanelSwitch;
    public bool OpenedExLock;
    public GameObject BatteryPlaced;
    public Animation BatterySpak;
    public Animation BatteryAnim;
    public bool UsedBattery;
    public GameObject PlankDoor;
    public AudioClip SmashPlank;
    /// <summary>
    /// Counts hits on the plank door: 0, then 1, then 2. The door check in Update needs it to be
    /// exactly 2.
    /// </summary>
    public float PlankHit;
    public GameObject CodeLock;
    public GameObject CodePad;
    public bool UsedCode;
    public GameObject HanglockDoor;
    public GameObject HangBom;
    public bool UsedPadlockKey;
    #endregion

    #region Basement/Cellar
    public bool SpiderCellarDone;
    public Animation HatchSpiderCellar;
    public bool WheelCrankPlaced;
    public Animation WheelCrankAction;
    public AI_MomSpider AiMom;
    public bool ScrewedPlattaSpiderCellar;
    public float ScrewsPLSpiderCellar;
    public Animation ScrewPlattaSpiderCellar;
    public bool PlacedStick;
    public bool UsedRustyPadlock;
    public bool UsedChainCutter;
    public bool OpenedIronDoors;
    public Rigidbody PadlockRusty;
    public GameObject TriggerLeave;
    public GameObject PlankPL;
    public GameObject HighlightPL;
    public GameObject TriggerPlanks;
    public TriggerBrokeFloor TBF;
    public bool usedPlank;
    public PickRay Ray;
    public Animation IronDoors;
    #endregion

    public GameObject RewardedT;
    public Texture2D RopeNM;
    public Texture2D RopeN;
    public GameObject DropFixDis;
    public float GasFill = 0.03f;

    public GameObject Noise_PliersDoor;
    public GameObject Noise_CarBattery;
    public GameObject Noise_Engine;
    public GameObject Noise_Spark;
    public GameObject Noise_Fan;
    public GameObject Noise_WPLocker;
    public GameObject Noise_Book;
    public GameObject Noise_Playhouse;
    public GameObject Noise_Screwdriver;

    /// <summary>
    /// All four indicator lights start red. The wire, remote and USB methods later turn each one
    /// green.
    /// </summary>
    private void Start(){
        var Red = new Color(1, 0, 0, 1);
        L1.material.color = Red;
        L2.material.color = Red;
        LightPC.material.color = Red;
        LightRemote.material.color = Red;
    }
    private void Update()
    {
        Barbwire.transform.localPosition = new Vector3(138.145F, ValueWireY, -105.0274F);
        Hink.transform.localPosition = new Vector3(138.145F, ValueHinkCurrentY, -105.0274F);
        WinchHandleThere.transform.localEulerAngles = new Vector3(0, 50, ValueWinchZ);
        WheelHold.transform.localEulerAngles = new Vector3(0, 50, WheelCurrentValZ);
        Barbwire.transform.localScale = new Vector3(0.633594F, 0.633594F, ScaleBarbWire);
        FuelMeterUI.fillAmount = FuelMeter;
        Barb.material.mainTextureScale = new Vector2(Tilling1, 1);
        // A Textures preference of 1 selects RopeNM; any other value, including a missing key,
        // selects RopeN.
        Barb.material.mainTexture = PlayerPrefs.GetInt("Textures") == 1 ? RopeNM : RopeN;

        // The !Days.ExtraDay guard and the assignment inside it make the reward fire only once,
        // after all four pictures are active.
        if (Pic1.activeSelf && Pic2.activeSelf && Pic3.activeSelf && Pic4.activeSelf && !Days.ExtraDay){
            Days.ExtraDay = true;
            Ray.StopSetOfTexts();
            RewardedT.SetActive(true);
            RewardedT.GetComponent<TextManager>().Add();
        }
        if (!TankFuelled)
        {
            if (FillingTank){
                FillSound.SetActive(true);
                FuelMeter += Time.deltaTime * SpeedFill;
                // The fill sound's pitch rises with time while filling, so it changes as the tank
                // fills.
                FillSound.GetComponent<AudioSource>().pitch += GasFill * Time.deltaTime;
                if (1 <= FuelMeter){
                    TankFuelled = true;
                }
            }
            else{
                FillSound.SetActive(false);
            }
        }
        else{
            FillSound.SetActive(false);
            if (OpenedTank){
                OpenedTank = false;
                FuelTank.Play("tanklockClose");
            }
        }
        // PlacedCogwheels is the once-only guard. The playhouse lock opens as soon as both
        // cogwheel objects are active, whatever activated them.
        if (Cogwheel1.activeSelf && Cogwheel2.activeSelf && !PlacedCogwheels){
            LekhusHolder.GetComponent<Animation>().Play("openToyLock");
            CollLekhus.SetActive(false);
            PlacedCogwheels = true;
            Noise_Playhouse.SetActive(true);
        }
        // When all three parts are active they are swapped for DoneShotgun. GotShotgun stops the
        // swap from repeating.
        if (P1.activeSelf && P2.activeSelf && P3.activeSelf && !GotShotgun){
            DoneShotgun.SetActive(true);
            P1.SetActive(false);
            P2.SetActive(false);
            P3.SetActive(false);
            GotShotgun = true;
        }

        if (!IsUpFully)
        {
            if (RotatingWinch){
                ValueHinkCurrentY += Time.deltaTime * HinkGetSpeed;
                ValueWinchZ += Time.deltaTime * SpeedWinchHandle;
                WheelCurrentValZ += Time.deltaTime * SpeedWheelMain;
                ScaleBarbWire -= Time.deltaTime * SpeedBarbWireScaleSpeed;
                Tilling1 -= Time.deltaTime * SpeedRevTilling;
                SoundEffectWinch.SetActive(true);
                if (ScaleBarbWire <= MaxBarbScale)
                {
                    IsUpFully = true;
                }
                // Below 1.5 the texture tiling speeds up to 0.18 for the last part of the lift. At
                // 5 per second this happens about 0.1 s before the top is reached.
                if (ScaleBarbWire < 1.5f)
                {
                    SpeedRevTilling = 0.18f;
                }
            }
            else{
                SoundEffectWinch.SetActive(false);
            }
        }
        else
        {
            SoundEffectWinch.SetActive(false);
        }
        Fan.transform.eulerAngles = new Vector3(0, 90, FanRotation);
        FanRotation += Time.deltaTime * SpeedRotateFan;
        // After the cut, SpeedRotateFan drops by 10 per second from 3, so it passes zero in about
        // 0.3 s. On the next frame it is clamped to 0 and RotateFan is cleared, which stops any
        // further slowing. The fan audio fades by 1 volume per second.
        if (CutAtticWire)
        {
            if (SpeedRotateFan < 0)
            {
                SpeedRotateFan = 0;
                RotateFan = false;
            }
            else if (RotateFan)
            {
                SpeedRotateFan -= Time.deltaTime * FanStopSpeed;
            } 
            FanCollider.SetActive(false);
            FanAudio.volume -= Time.deltaTime;
        }
        // The door-free check tests four rule sets in order, and only the first one that applies
        // is used. EL equal to 1 on a non-old version needs all conditions. Old versions need the
        // planks and the code. Otherwise Diff 0 needs only the planks, Diff 1 adds the code, Diff
        // 2 adds the battery, and Diff 3 to 5 add the extreme lock. Any other Diff leaves the flag
        // unchanged. IsDoorFree is never set back to false here.
        var IsPlanksFree = PlankHit == 2 && UsedPadlockKey && CutWire1 && CutWire2;
        var version = PlayerPrefs.GetInt("CURVERSION");
        var Diff = PlayerPrefs.GetInt("Diff");
        // GetInt returns 0 for a missing key, so a missing CURVERSION counts as an old version.
        var IsOldVersion = version == 0 || version == 1 || version == 2;
        if (PlayerPrefs.GetInt("EL") == 1 && !IsOldVersion)
        {
            if (IsPlanksFree && UsedCode && UsedBattery && OpenedExLock){
                IsDoorFree = true;
            }
        }
        else if (IsOldVersion)
        {
            if (IsPlanksFree && UsedCode){
                IsDoorFree = true;
            }
        }
        else if (Diff == 0)
        {
            if (IsPlanksFree){
                IsDoorFree = true;
            }
        }
        else if (Diff == 1)
        {
            if (IsPlanksFree && UsedCode){
                IsDoorFree = true;
            }
        }
        else if (Diff == 2)
        {
            if (IsPlanksFree && UsedCode && UsedBattery){
                IsDoorFree = true;
            }
        }
        else if (Diff == 3 || Diff == 4 || Diff == 5)
        {
            if (IsPlanksFree && UsedCode && UsedBattery && OpenedExLock){
                IsDoorFree = true;
            }
        }

        // Each screw counter starts its coroutine once, at exactly its target value (4, 4 and 2).
        // The done flag is set before StartCoroutine so the next frame does not start it again.
        if (ScrewsPLSpiderCellar == 4 && !ScrewedPlattaSpiderCellar){
            ScrewedPlattaSpiderCellar = true;
            StartCoroutine(ScrewPlattaGoingDownSpiderCellar());
        }

        if (ScrewsSwitchEX == 4 && !ScrewedSwitchEX){
            ScrewedSwitchEX = true;
            StartCoroutine(ScrewPanelSwitchDown());
        }

        if (ScrewsOldHouse == 2 && !ScrewedOldHouse){
            ScrewedOldHouse = true;
            StartCoroutine(MetalRustdown());
        }
    }

    /// <summary>
    /// Plays the unscrew animation after 1.15 s and hides the plate 7 s later. The check before
    /// hiding skips that step if the component has been destroyed in the meantime.
    /// </summary>
    IEnumerator ScrewPlattaGoingDownSpiderCellar()
    {
        yield return new WaitForSeconds(1.15f);
        ScrewPlattaSpiderCellar.Play("skruvLucka");
        yield return new WaitForSeconds(7);
        if (ScrewPlattaSpiderCellar)
            ScrewPlattaSpiderCellar.gameObject.SetActive(false);
    }

    /// <summary>
    /// After 1 s the panel gets physics and is moved to the Item layer. After 7 more seconds it is
    /// hidden. Without a Rigidbody the coroutine ends early and the panel stays where it is.
    /// </summary>
    IEnumerator ScrewPanelSwitchDown()
    {
        yield return new WaitForSeconds(1);
        var rb = PanelSwitch.GetComponent<Rigidbody>();
        if (!rb) yield break;
        rb.isKinematic = false;
        PanelSwitch.layer = LayerMask.NameToLayer("Item");
        yield return new WaitForSeconds(7);
        PanelSwitch.SetActive(false);
    }

    IEnumerator MetalRustdown()
    {
        yield return new WaitForSeconds(1);
        var rb = MetalRust.GetComponent<Rigidbody>();
        if (!rb) yield break;
        rb.isKinematic = false;
        yield return new WaitForSeconds(7);
        MetalRust.SetActive(false);
    }

    /// <summary>
    /// Entries that are null or have no AudioSource are skipped.
    /// </summary>
    static void SetVolume(GameObject[] objects, float volume){
		foreach(var obj in objects){
			var audio = obj ? obj.GetComponent<AudioSource>() : null;
			if (audio) audio.volume = volume;
		}
	}

	static void StopParticles(GameObject[] objects){
		foreach(var obj in objects){
			var particles = obj ? obj.GetComponent<ParticleSystem>() : null;
			if (particles) particles.Stop();
		}
	}

	/// <summary>
	/// Turns on one spark per second, then waits 6.5 s. It then stops and fades the charge sparks
	/// (0.7, 0.2, 0 over 0.6 s), followed by the other sparks. RechargedRobot is set about 13.5 s
	/// after the start.
	/// </summary>
	IEnumerator RechargeProcess(){
		GameObject[] sparking = { Sparking1, Sparking2, Sparking3, Sparking4 };
		GameObject[] charge = { ChargeSpark1, ChargeSpark2, ChargeSpark3, ChargeSpark4 };
		yield return new WaitForSeconds(1);
		Sparking1.SetActive(true);
		yield return new WaitForSeconds(1);
		ChargeSpark1.SetActive(true);
		Sparking2.SetActive(true);
		yield return new WaitForSeconds(1);
		ChargeSpark2.SetActive(true);
		Sparking3.SetActive(true);
		yield return new WaitForSeconds(1);
		ChargeSpark3.SetActive(true);
		Sparking4.SetActive(true);
		yield return new WaitForSeconds(1);
		ChargeSpark4.SetActive(true);
		yield return new WaitForSeconds(6.5f);
		StopParticles(charge);
		SetVolume(charge, 0.7f);
		yield return new WaitForSeconds(0.3f);
		SetVolume(charge, 0.2f);
		yield return new WaitForSeconds(0.3f);
		SetVolume(charge, 0f);
		yield return new WaitForSeconds(0.7f);
		StopParticles(sparking);
		SetVolume(sparking, 0.7f);
		yield return new WaitForSeconds(0.2f);
		SetVolume(sparking, 0f);
		yield return new WaitForSeconds(0.5f);
		RechargedRobot = true;
		if (YesStatus)
			YesStatus.text = "YES";
	}

    /// <summary>
    /// The padlock is released by turning off kinematic mode, so physics takes over and it falls.
    /// </summary>
    public void UsePadlockKey2(){
        usedPadlockForPort = true;
        var rb = HangLockPort.GetComponent<Rigidbody>();
        if (rb) rb.isKinematic = false;
    }
    public void OpenPort(){
        openedPort = true;
        GaragePort.Play("garageportOpen");
        AudioGP.Play();
    }
    public void PlaceFusePanel()
    {
        FusePlaced.SetActive(true);
        fuseInPlace = true;
    }
    public void PlaceP1(){
        Pic1.SetActive(true);
    }
    public void PlaceP2(){
        Pic2.SetActive(true);
    }
    public void PlaceP3(){
        Pic3.SetActive(true);
    }
    public void PlaceP4(){
        Pic4.SetActive(true);
    }
    /// <summary>
    /// IsRecharging is set here but not checked, so every call starts another RechargeProcess.
    /// </summary>
    public void StartRecharging()
    {
        IsRecharging = true;
        StartCoroutine(RechargeProcess());
    }
    /// <summary>
    /// usedElecKey is set even when DoorPanel has no Animation. In that case the method returns
    /// before any animation or sound plays.
    /// </summary>
    public void UseElecKey()
    {
        usedElecKey = true;
        var anim = DoorPanel.GetComponent<Animation>();
        if (!anim) return;
        anim.Play("OpenCoilDoor");
        var audio = DoorPanel.GetComponent<AudioSource>();
        if (audio) audio.Play();
    }
    public void OpenRemote()
    {
        usedRemote = true;
        HandleIn.SetActive(false);
        HandleOut.SetActive(true);
        SoundEffectRemote.SetActive(true);
        SmallDoor.name = "SmallDoor";
        // This is the same green that PlaceUSB and the wire cutters use, in place of the red set
        // in Start.
        LightRemote.material.color = new Color(0, 1, 0, 1);
    }
    public void UseSparkplug()
    {
        PlacedSparkplug.SetActive(true);
        usedSparkPlug = true;
        Noise_Spark.SetActive(true);
    }
    public void EnginePlace()
    {
        EnginePartPlace.SetActive(true);
        PlacedEnginePart = true;
        Noise_Engine.SetActive(true);
    }
    public void CarBatteryPlace()
    {
        CarBatteryInPlace.SetActive(true);
        PlacedCarBattery = true;
        Noise_CarBattery.SetActive(true);
    }
    public void PlaceUSB()
    {
        PlacedUSB = true;
        DataUSBPlaced.SetActive(true);
        LightPC.material.color = new Color(0, 1, 0, 1);
        NoDataT.SetActive(false);
        YesDataT.SetActive(true);
    }
    public void OpenTrunkCarKey()
    {
        UsedCarKey = true;
        CarTrunk.OpenAction();
    }

    /// <summary>
    /// TBF is optional. The plank placement itself still happens when TBF is null.
    /// </summary>
    public void PlacePlank()
    {
        usedPlank = true;
        if (TBF != null)
            TBF.BreakPlanks();
        TriggerPlanks.SetActive(false);
        HighlightPL.SetActive(false);
        PlankPL.SetActive(true);
    }
    /// <summary>
    /// If the padlock has no Rigidbody, nothing changes and usedPlayhouseKey stays false.
    /// </summary>
    public void UsePlayhouse()
    {
        var rb = LekhusPadlock.GetComponent<Rigidbody>();
        if (!rb) return;
        rb.isKinematic = false;
        LekhusDoor.EnabledAnim = true;
        LekhusDoor.name = "PlayHouseDoor";
        usedPlayhouseKey = true;
    }
    /// <summary>
    /// Both animations are required. If either is missing, the method returns before the flag is
    /// set and before Grandpa receives the new waypoint. Each full call adds NewNavGranpa to
    /// Waypoints again.
    /// </summary>
    public void UseSpecialKey()
    {
        var anim = SlidingDoorAttic.GetComponent<Animation>();
        if (!anim) return;
        anim.Play("vind2DoorOpen");
        var anim2 = AtticLockPlace.GetComponent<Animation>();
        if (!anim2) return;
        anim2.Play("vind2LockOpen");
        UsedSpecialKey = true;
        DropFixDis.SetActive(false);
        Grandpa.Waypoints.Add(NewNavGranpa);
    }

    public void PlaceMelon(){
        PlacedMelon = true;
        MelonPlace.SetActive(true);
    }

    public void CutAtticWires()
    {
        AtticCable.SetActive(false);
        AtticCableB.SetActive(true);
        CutAtticWire = true;
        Noise_Fan.SetActive(true);
    }
    /// <summary>
    /// The early returns run in order: without an AudioSource on the door, the crossbow and darts
    /// stay without colliders and no noise is made. The dart loop expects every dart to have a
    /// Collider.
    /// </summary>
    public void UseWPKey()
    {
        UsedWPKey = true;
        CrossBowDoor.Play("VapenDoorOpen");
        var src = CrossBowDoor.GetComponent<AudioSource>();
        if (!src) return;
        src.Play();
        var col = WeaponCrossbow.GetComponent<Collider>();
        if (!col) return;
        col.enabled = true;
        foreach (var dart in DartsWeapon)
            dart.GetComponent<Collider>().enabled = true;
        Noise_WPLocker.SetActive(true);
    }
    /// <summary>
    /// SwitchBookshelf only plays when the bookshelf has an AudioSource.
    /// </summary>
    public void PullBookshelf()
    {
        Bookshelf.Play("BookShelfMove");
        var src = Bookshelf.GetComponent<AudioSource>();
        if (!src) return;
        src.Play();
        SwitchBookshelf.Play("Tavelspak");
    }
    /// <summary>
    /// UsedSafeKey and the switch to the Item layer only happen after both the animation and the
    /// sound components are found.
    /// </summary>
    public void OpenSafe()
    {
        var anim = SafeDoorAnim.GetComponent<Animation>();
        if (!anim) return;
        anim.Play("safeDoorOpen");
        var src = SafeDoorAnim.GetComponent<AudioSource>();
        if (!src) return;
        src.Play();
        UsedSafeKey = true;
        SafeDoorAnim.layer = LayerMask.NameToLayer("Item");
    }
    public void PutBook()
    {
        BookPlaced.SetActive(true);
        EnemyController.MomFreed();
        Noise_Book.SetActive(true);
    }

    public void MasterKeyUsed()
    {
        UsedMaster = true;
    }

    /// <summary>
    /// The noise object is spawned at the lock's position, and Noise_Screwdriver is also activated.
    /// </summary>
    public void ExtremeUnlock()
    {
        EXLock.SetActive(false);
        EXUnlock.SetActive(true);
        Instantiate(NoiseObj, EXLock.transform.position, EXLock.transform.rotation);
        OpenedExLock = true;
        Noise_Screwdriver.SetActive(true);
    }
    /// <summary>
    /// BatterySpak is stopped before BattSpakOK plays, so it replaces any NotOK clip that is still
    /// running.
    /// </summary>
    public void UseBattery()
    {
        BatteryPlaced.SetActive(true);
        BatteryAnim.Play("BatteryLockOpen");
        Instantiate(NoiseObj, BatteryPlaced.transform.position, BatteryPlaced.transform.rotation);
        BatterySpak.Stop();
        BatterySpak.Play("BattSpakOK");
        UsedBattery = true;
    }
    public void NoBattery()
    {
        BatterySpak.Play("BattSpakNotOK");
    }

    /// <summary>
    /// The two wire cutters match each other, but only the first one activates Noise_PliersDoor.
    /// Both cut flags are needed for IsPlanksFree.
    /// </summary>
    public void CuttingWire1()
    {
        Cable1.SetActive(false);
        Cable1B.SetActive(true);
        CutWire1 = true;
        L1.material.color = new Color(0, 1, 0, 1);
        Noise_PliersDoor.SetActive(true);
    }
    public void CuttingWire2()
    {
        Cable2.SetActive(false);
        Cable2B.SetActive(true);
        CutWire2 = true;
        L2.material.color = new Color(0, 1, 0, 1);
    }

    /// <summary>
    /// UsedCode is set even when CodePad has no Rigidbody. In that case the lock animation does not
    /// play.
    /// </summary>
    public void UseCode()
    {
        UsedCode = true;
        var rb = CodePad.GetComponent<Rigidbody>();
        if (!rb) return;
        rb.isKinematic = false;
        var anim = CodeLock.GetComponent<Animation>();
        if (anim) anim.Play("DlockAnim");
    }
    public void UsePadlockKey()
    {
        UsedPadlockKey = true;
        var rb = HanglockDoor.GetComponent<Rigidbody>();
        if (!rb) return;
        rb.isKinematic = false;
        var rb2 = HangBom.GetComponent<Rigidbody>();
        if (rb2) rb2.isKinematic = false;
    }

    /// <summary>
    /// The first hit unlocks the plank's physics; if PlankDoor or its Rigidbody is missing, the
    /// count stays at 0. The second hit removes the HingeJoint, so the plank can come loose. Hits
    /// after that do nothing.
    /// </summary>
    public void HitPlankDoor()
    {
        if (PlankHit == 0)
        {
            var rb = PlankDoor ? PlankDoor.GetComponent<Rigidbody>() : null;
            if (!rb) return;
            rb.isKinematic = false;
            AudioSource.PlayClipAtPoint(SmashPlank, PlankDoor.transform.position);
            PlankHit = 1;
        }
        else if (PlankHit == 1)
        {
            Destroy(PlankDoor.GetComponent<HingeJoint>());
            AudioSource.PlayClipAtPoint(SmashPlank, PlankDoor.transform.position);
            PlankHit = 2;
        }
    }

    /// <summary>
    /// TriggerLeave is enabled at the same moment the iron doors start to open.
    /// </summary>
    public void OpenIronDoors()
    {
        TriggerLeave.SetActive(true);
        OpenedIronDoors = true;
        IronDoors.Play("openIrondoors");
    }
    public void WoodenStickPlaced()
    {
        PlacedStick = true;
        IronDoors.Play("RotateSpinLock");
    }
    public void CutChains()
    {
        UsedChainCutter = true;
        IronDoors.Play("cutChain");
    }
    public void UseRustyPadlock()
    {
        UsedRustyPadlock = true;
        PadlockRusty.isKinematic = false;
    }

    public void OpenHatchSpiderCellar()
    {
        SpiderCellarDone = true;
        HatchSpiderCellar.Play("luckaVRopen");
    }
    /// <summary>
    /// The spider's new navigation is added before the crank animation plays.
    /// </summary>
    public void WheelCrankRotate()
    {
        AiMom.AddNewNav();
        WheelCrankPlaced = true;
        WheelCrankAction.Play("SpiderGrindOpen");
    }

}
