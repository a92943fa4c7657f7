/*
 * Runs the player's view-ray interactions and held-item use, once per frame from Update. Update
 * first syncs the ammo and crossbow visuals and reads ShootKey for whichever held model is active.
 * It then turns MainInteract and DropKey presses into the buttonClicked and buttonClicked2 flags.
 * Unless the game is paused, it casts forward rays that set CanDropDis, move DropP and find the
 * object in view; that object's name or tag picks one branch of a long else-if chain, which shows
 * Ring and, once buttonClicked is set, uses, loads or picks up an item. The held item is read from
 * which H_ objects are active, and CheckItemDropping, which runs before every pickup, clears it by
 * spawning a drop or handing off to Inventory.DropLogic. ShootGun1 and ShootGun2 each cast a ray
 * from a muzzle transform and apply effects chosen by the hit object's name and tag.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using HighlightPlus;

/// <summary>
/// Every scene reference is set in the Inspector, and most uses below test it for null first, so a
/// missing reference usually just skips that feature. The class keeps no collections. Its state is
/// the flags and counters declared below plus the active state of the H_ models.
/// </summary>
public class PickRay : MonoBehaviour
{
    #region Variables
    //UI Components
    public GameObject Button;
    
    /// <summary>
    /// The interaction prompt. The look chain in Update turns it on while an interactable is in
    /// view. A MainInteract press only counts while Ring is already active, so the prompt must have
    /// been shown on the previous frame.
    /// </summary>
    public GameObject Ring;
    
    /// <summary>
    /// The drop prompt. Pickups turn it on, and using up or dropping the held item turns it off.
    /// DropKey is ignored unless it is active.
    /// </summary>
    public GameObject Drop1;
    
    /// <summary>
    /// Both noise objects are spawned at its position on every gunshot. Each frame its
    /// FallingHolder component is read to block shooting and interaction while the player falls or
    /// lands.
    /// </summary>
    public GameObject Player;
    /// <summary>
    /// Length of the interaction ray that feeds the look chain, filtered by LayersIncluded. The
    /// white debug ray is drawn with the same length.
    /// </summary>
    public float RaycastDis;
    /// <summary>
    /// Length of the GunLayers ray that decides CanDropDis. Anything on those layers nearer than
    /// this, other than an object named "HoleGrid", blocks dropping and some firing.
    /// </summary>
    public float RaycastCheckItemDis;
    /// <summary>
    /// Recomputed near the end of every unpaused Update, so any value set from outside is
    /// overwritten. The crossbow, spray and remote checks near the top of Update read the value
    /// left by the previous frame, because the recompute runs after them.
    /// </summary>
    public bool CanDropDis;
    [Header("Drop Components")]
    public float DropForceItem;
    /// <summary>
    /// Spawn point for dropped crossbow, dart and double-barrel items, and for the muzzle flash on
    /// each shot. Update moves it to DropPointGridsPos or DropPointNormalPos every unpaused frame.
    /// </summary>
    public Transform DropP;
    public Transform DropPPlank;
    /// <summary>
    /// Spawn point for both trap prefabs when a held trap is dropped.
    /// </summary>
    public Transform DropPFreezeTrap;
    /// <summary>
    /// DropP jumps here while an object named "HoleGrid" is within 0.6 units straight ahead.
    /// Otherwise DropP uses DropPointNormalPos.
    /// </summary>
    public Transform DropPointGridsPos;
    public Transform DropPointNormalPos;
    public ChargingAnimHold CAH;
    public WeightController WC;
    /// <summary>
    /// Its IsJumpscared flag blocks shooting, dropping and interacting. A null reference counts as
    /// not jumpscared.
    /// </summary>
    public PlayerStatus PlayerStatus;
    public CrowManage CM;
    public WindowJumping WJ;
    public AtticSpider AS;
    /// <summary>
    /// The exit door branch calls EscapeDoor on it, and the robot body branch calls EscapeRobo.
    /// </summary>
    public Escapes Escapes;

    [Header("Crossbow Components")]
    public Transform SpawnDart;
    /// <summary>
    /// Prefab for a fired dart. A Rigidbody on it receives the launch impulse, and a Dart
    /// component, if present, receives the energy flag.
    /// </summary>
    public GameObject DartShoot;
    /// <summary>
    /// Exactly one of these two models is active each frame, chosen by IsCharged.
    /// </summary>
    public GameObject UnchargedCrossbow;
    public GameObject ChargedCrossbow;
    /// <summary>
    /// Impulse size (ForceMode.Impulse) given to a fired dart's Rigidbody.
    /// </summary>
    public float ShootSpeed;
    /// <summary>
    /// Set when an "arrow"-tagged object is picked while the crossbow is held and not loaded.
    /// Cleared when the crossbow fires or is dropped. Each frame it also decides which crossbow
    /// model and whether H_TD is shown.
    /// </summary>
    public bool IsCharged;
    /// <summary>
    /// The crossbow fire prompt. It shows only while the crossbow is held and loaded, the player is
    /// not jumpscared and the game is not paused.
    /// </summary>
    public GameObject ShootCB1;

    [Header("Shotgun")]
    public GameObject ShootB1;
    /// <summary>
    /// Impulse given along the shot direction to a Rigidbody hit by ShootGun1.
    /// </summary>
    public float ImpactS1;
    public float Gun1RayDistance;
    /// <summary>
    /// ShootGun1's ray starts here and runs along this transform's forward axis.
    /// </summary>
    public Transform RayShoot1;
    /// <summary>
    /// The H_SG gun holds one round. Picking up ammo sets this and a successful shot clears it.
    /// PickShotgun reads it to choose the empty or loaded animation, and it is kept when the gun is
    /// put away.
    /// </summary>
    public bool LoadedGun;
    public GameObject ShootB2;
    public float ImpactS2;
    /// <summary>
    /// The flash is spawned at DropP, not at RayShoot1 or RayShoot2.
    /// </summary>
    public GameObject MuzzleFront;
    public float Gun2RayDistance;
    public Transform RayShoot2;
    /// <summary>
    /// A round count that only takes 0, 1 or 2 as the code runs, since it is set to 2 on reload and
    /// lowered by 1 per shot. Every test is an exact float comparison. A value of 3 set in the
    /// Inspector would keep ShootB2 visible but fire nothing and leave the ammo icons as they were.
    /// </summary>
    public float AmmoAmount;
    /// <summary>
    /// The double-barrel hand transform is restored to the two Inspector values below when H_DSH is
    /// dropped. The pipes transform gets a fixed X angle at the same time.
    /// </summary>
    public Transform ShotgunHandMain;
    public Transform ShotgunHandPipes;
    public Vector3 ShotgunHandMain_ZeroPos;
    public Vector3 ShotgunHandMain_ZeroRot;
    /// <summary>
    /// Played when ShootKey is pressed while H_SG is unloaded or H_DSH has no rounds.
    /// </summary>
    public AudioClip EmptyGun;
    /// <summary>
    /// Plays "shootGun" at the start of every shot from either gun, hit or miss.
    /// </summary>
    public Animation ShootHead;
    public GameObject BloodEffect;
    /// <summary>
    /// Spawned at the hit point on every hit while IsPOWER is set, and at the object's position
    /// when a shot hits an item named "Gas".
    /// </summary>
    public GameObject ExplosionGas;
    /// <summary>
    /// Only read here. While true, each gun hit also spawns ExplosionGas, whatever was hit.
    /// </summary>
    public bool IsPOWER;
    /// <summary>
    /// PickShotgun and PickShooty turn these on. Nothing in this class turns them off.
    /// </summary>
    public GameObject MoreAmmo1;
    public GameObject MoreAmmo2;
    /// <summary>
    /// Shown while the player looks at the fuel tank holding the gas can. HP.FillingTank then
    /// follows the held MainInteract key.
    /// </summary>
    public GameObject FuelTankButton;
    /// <summary>
    /// Shown while the player looks at a winch handle that HP reports as not fully up.
    /// TurnOffItemTexts hides it again.
    /// </summary>
    public GameObject RotateWinchButton;

    [Header("Remote")]
    public GameObject UseB;
    [Header("Spray")]
    public GameObject SprayB;
    /// <summary>
    /// While this effect plays, the spray cannot fire again, so each use must finish before the
    /// next.
    /// </summary>
    public ParticleSystem EffectSpray;
    /// <summary>
    /// Spray uses left, lowered by one per successful spray. From 3 it allows three sprays; after
    /// that ShootKey only shows "It's empty".
    /// </summary>
    public float SprayLeft;
    public bool IsCloseRemote;
    /// <summary>
    /// Baton charges. The charging coil sets it to 2. Each recharged bulb or zap on
    /// "GrandpaHitBody" costs one, and at 0 those uses are refused.
    /// </summary>
    public float ChargePoints;
    /// <summary>
    /// Once set by placing meat on "MeatPlate", that name no longer matches its branch, and the
    /// look falls through to later branches.
    /// </summary>
    public bool MeatPlaced;
    /// <summary>
    /// Set at the charging coil while the crossbow or H_TD is held. It moves to the next fired
    /// dart's Dart.EnergyFilled and is then cleared. Dropping a loaded crossbow also clears it.
    /// </summary>
    public bool DartHasEnergy;

    [Header("Text Object")]
    public TMP_Text Space;
    public TMP_Text Shoot1;
    public TMP_Text Shoot2;
    public TMP_Text Shoot3;
    public TMP_Text SprayShoot;
    public TMP_Text Use;

    [Header("Images")]
    public Image Crosshair;
    public Image EButton_Door;
    public Image EButton_Pick;
    public Image EButtonWinch;
    /// <summary>
    /// Shown only while H_DSH is held and the player is not jumpscared.
    /// </summary>
    public GameObject AmmoCounterUI;
    /// <summary>
    /// AmmoUI1 shows the first round and AmmoUI2 the second; Update sets them from AmmoAmount.
    /// </summary>
    public GameObject AmmoUI1;
    public GameObject AmmoUI2;

    [Header("Item Models")]
    public GameObject ItemDrop;
    /// <summary>
    /// Trap prefabs spawned at DropPFreezeTrap when the matching held trap is dropped. A Rigidbody
    /// on them gets the DropForceItem impulse.
    /// </summary>
    public GameObject O_FT;
    public GameObject O_PTRAP;
    /// <summary>
    /// Spawned together with BloodEffect when a shot hits a "granpa", "granpasoffa" or "granny"
    /// tag.
    /// </summary>
    public GameObject ImpactLord;

    [Header("Items")]
    public GameObject H_DSH;
    public GameObject H_CP;
    public GameObject H_HA;
    public GameObject H_MK;
    public GameObject H_PK;
    public GameObject H_SK;
    public GameObject H_CO;
    public GameObject H_CR;
    /// <summary>
    /// Update sets its active state to match IsCharged every frame, whether or not the crossbow is
    /// held, so no other code can keep it active on its own.
    /// </summary>
    public GameObject H_TD;
    public GameObject H_WK;
    public GameObject H_SD;
    public GameObject H_PL;
    public GameObject H_BA;
    public GameObject H_PP1;
    public GameObject H_PP2;
    public GameObject H_PP3;
    public GameObject H_PP4;
    public GameObject H_PLAYK;
    public GameObject H_ME;
    public GameObject H_TE;
    public GameObject H_CW1;
    public GameObject H_CW2;
    public GameObject H_WH;
    public GameObject H_SG;
    public GameObject H_GAS;
    public GameObject H_PS1;
    public GameObject H_PS2;
    public GameObject H_PS3;
    public GameObject H_CK;
    public GameObject H_CB;
    public GameObject H_SP;
    public GameObject H_WR;
    public GameObject H_EP;
    public GameObject H_MEAT;
    public GameObject H_SPK;
    public GameObject H_BO;
    public GameObject H_SPRAY;
    public GameObject H_RC;
    public GameObject H_BS;
    public GameObject H_FT;
    public GameObject H_RPK;
    public GameObject H_WC;
    public GameObject H_WS;
    public GameObject H_SPIDERK;
    public GameObject H_CC;
    public GameObject H_TM;
    public GameObject H_VAS;
    public GameObject H_VAS2;
    public GameObject H_VAS3;
    public GameObject H_DATA;
    public GameObject H_BATON;
    public GameObject H_EK;
    public GameObject H_PTRAP;
    public GameObject H_RAT;
    public GameObject H_ORNFREEZE;
    public GameObject H_ORNBOMB;
    public GameObject H_FUSE;

    [Header("Text Actions Triggers")]
    [SerializeField] public GameObject T_HighlightItem;
    /// <summary>
    /// One-line message object. ShowNeedText writes it through its TextManager and TMP_Text, and
    /// StopSetOfTexts stops it.
    /// </summary>
    [SerializeField] public GameObject T_NeedShit;

    [Header("AudioDefs")]
    public AudioClip PickUp;
    public AudioClip PickUpSoft;
    public AudioClip PickUpKey;
    public AudioClip UsedKey;
    public AudioClip Screw;
    public AudioClip CodeVerify;
    public AudioClip DragSwitch;
    public AudioClip UnlockDoor;
    public AudioClip LockedSafe;
    public AudioClip AttemptOpenDoor;
    public AudioClip PlaceS;
    public AudioClip LockedTrunk;
    public AudioClip LoadGun;
    public AudioClip ReloadGun;
    public AudioClip LoadPrepareGun;
    public AudioClip PickCross;
    public AudioClip LoadCross;
    public AudioClip ShootCross;
    public AudioClip ClickRemote;
    public AudioClip FillSeedy;
    public AudioClip ImpactSound;

    [Header("Local Definitions")]
    public bool buttonClicked;
    /// <summary>
    /// The pending drop request. DropKey sets it and the same Update passes it to
    /// CheckItemDropping, whose every branch clears it. While the player is jumpscared it stays set
    /// and is acted on once that ends.
    /// </summary>
    public bool buttonClicked2;
    public HandlePuzzles HP;
    /// <summary>
    /// Its MomKilled, GrandpaKilled and GrannyKilled flags stop gun hits from starting a death
    /// twice. Its Grandpa and Granny objects are where the CaughtPlayer checks are read.
    /// </summary>
    public EnemyController EnemyControl;
    /// <summary>
    /// It supplies the generic drop (DropLogic), pickup by item name (PickupItem) and the highlight
    /// text lookup (GetItemDefByName).
    /// </summary>
    [SerializeField] public Inventory Inventory;
    /// <summary>
    /// Used as the layer mask for both gun rays and for the CanDropDis ray, so one change affects
    /// all three.
    /// </summary>
    public LayerMask GunLayers;
    /// <summary>
    /// Latches for the one-time pickup hints at the end of Update. Each one only resets with a new
    /// instance of this component; PlayerPrefs counters limit the hints across runs.
    /// </summary>
    public bool TookMelon;
    public bool PiecePickedUp;
    public bool BookPickedUp;
    /// <summary>
    /// Both are instantiated at the player's position on every gunshot, hit or miss.
    /// </summary>
    public GameObject Noisy1;
    public GameObject Noisy2;
    /// <summary>
    /// Layer mask for the interaction ray. Objects on other layers are never found by the look
    /// chain.
    /// </summary>
    public LayerMask LayersIncluded;
    public ParticleSystem ElectricEffectBaton;
    public GameObject ParticleEffectElectricSpawn;
    /// <summary>
    /// A single scene object. A shot melon moves it to the melon's pose and activates it; it is
    /// never instantiated, so a second melon reuses it.
    /// </summary>
    public GameObject MelonBlown;
    public LittleFucker LF;
    /// <summary>
    /// A shot on "CanScrewDriver" moves this object to the "Item" layer.
    /// </summary>
    public GameObject ScrewdriverStanding;
    #endregion

    [Header("Rebindable Keys")]
    public KeyCode MainInteract;
    public KeyCode DropKey;
    public KeyCode ShootKey;

    #region Shows needed texts
    /// <summary>
    /// Shows one message on T_NeedShit. Any running TextManager sequence is stopped first, then the
    /// object is activated, TextManager.Add is called and the string is written. A missing
    /// TextManager or TMP_Text just skips that step.
    /// </summary>
    private void ShowNeedText(string text)
    {
        StopSetOfTexts();

        if (T_NeedShit != null)
        {
            T_NeedShit.SetActive(true);
            TextManager tm = T_NeedShit.GetComponent<TextManager>();
            if (tm != null) tm.Add();

            TMP_Text tmp = T_NeedShit.GetComponent<TMP_Text>();
            if (tmp != null) tmp.text = text;
        }
    }
    #endregion

    #region Button Click
    /// <summary>
    /// Same effect as a MainInteract press, but it skips the Ring, falling, jumping and jumpscare
    /// checks. The flag is still only acted on by Update's look chain, which clears it if nothing
    /// usable is in view.
    /// </summary>
    public void HandleButtonClick()
    {
        buttonClicked = true;
    }
    /// <summary>
    /// Sets the drop request. The next unpaused Update then runs CheckItemDropping unless the
    /// player is jumpscared.
    /// </summary>
    private void HandleButtonClick1()
    {
        buttonClicked2 = true;
    }
    #endregion

    #region Stops sets of texts
    /// <summary>
    /// Stops T_NeedShit's TextManager without deactivating the object.
    /// </summary>
    public void StopSetOfTexts()
    {
        if (T_NeedShit != null)
        {
            TextManager tm = T_NeedShit.GetComponent<TextManager>();
            if (tm != null) tm.Stop();
        }
    }
    #endregion

    #region Turns off item texts
    /// <summary>
    /// Nearly every look branch calls this first, so only the branch matching this frame can show
    /// the highlight label or winch prompt again.
    /// </summary>
    public void TurnOffItemTexts()
    {
        if (RotateWinchButton != null) RotateWinchButton.SetActive(false);
        if (T_HighlightItem != null) T_HighlightItem.SetActive(false);
    }
    #endregion

    #region Death Action
    /// <summary>
    /// Releases the held item through the normal drop path, then hides every prompt this class
    /// owns. Called from outside when the player dies.
    /// </summary>
    public void DeathAction()
    {
        // This runs first, so a loaded crossbow still spawns its dart and the double-barrel hand
        // is reset before the prompts go away.
        CheckItemDropping();

        if (T_NeedShit != null)
        {
            TextManager tm = T_NeedShit.GetComponent<TextManager>();
            if (tm != null) tm.Stop();
        }
        if (RotateWinchButton != null) RotateWinchButton.SetActive(false);
        if (T_HighlightItem != null) T_HighlightItem.SetActive(false);
        if (ShootCB1 != null) ShootCB1.SetActive(false);
        if (ShootB1 != null) ShootB1.SetActive(false);
        if (ShootB2 != null) ShootB2.SetActive(false);
        if (UseB != null) UseB.SetActive(false);
    }
	#endregion

	#region Picking Actions
    /// <summary>
    /// Plays the H_SG pickup sound and animation. "Load" is used when LoadedGun is already true and
    /// "OpenEmpty" when it is not. Both pickup routes call it after the gun becomes held.
    /// </summary>
    public void PickShotgun()
    {
        if (MoreAmmo1 != null) MoreAmmo1.SetActive(true);

        AudioSource audioSource = GetComponent<AudioSource>();

        if (LoadedGun == false)
        {
            if (audioSource != null && LoadGun != null) audioSource.PlayOneShot(LoadGun);
            if (H_SG != null)
            {
                Animation AH = H_SG.GetComponentInChildren<Animation>();
                if (AH != null) AH.Play("OpenEmpty");
            }
        }
        else
        {
            if (audioSource != null && LoadPrepareGun != null) audioSource.PlayOneShot(LoadPrepareGun);
            if (H_SG != null)
            {
                Animation AH = H_SG.GetComponentInChildren<Animation>();
                if (AH != null) AH.Play("Load");
            }
        }
    }

    /// <summary>
    /// Plays the H_DSH pickup animation chosen by the round count kept from before: 0 gives
    /// "PickUpShootyEmpty", 1 or 2 gives "PickUpShooty". Any other value plays nothing. Stop runs
    /// before CrossFade so the clip starts fresh.
    /// </summary>
    public void PickShooty()
    {
        if (MoreAmmo1 != null) MoreAmmo1.SetActive(true);
        if (MoreAmmo2 != null) MoreAmmo2.SetActive(true);

        if (AmmoAmount == 0f)
        {
            if (H_DSH != null)
            {
                Animation AH = H_DSH.GetComponent<Animation>();
                if (AH != null)
                {
                    AH.Stop();
                    AH.CrossFade("PickUpShootyEmpty");
                }
            }
        }
        else if (AmmoAmount == 1f || AmmoAmount == 2f)
        {
            if (H_DSH != null)
            {
                Animation AH = H_DSH.GetComponent<Animation>();
                if (AH != null)
                {
                    AH.Stop();
                    AH.CrossFade("PickUpShooty");
                }
            }
        }
    }

    /// <summary>
    /// Swaps the held item for the baton. The request flag is cleared first so the same press is
    /// not acted on again, and the current item is dropped before the baton model is shown.
    /// </summary>
    public void PickBaton()
    {
        buttonClicked = false;

        CheckItemDropping();

        TurnOffItemTexts();

        if (H_BATON != null) H_BATON.SetActive(true);
        if (Drop1 != null) Drop1.SetActive(true);
        if (Ring != null) Ring.SetActive(false);

        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource != null && PickUp != null) audioSource.PlayOneShot(PickUp);
    }
    #endregion
    #region Dropping Actions
    /// <summary>
    /// Reports that a dropped item left the play area. An unset "CURVERSION" key reads as 0, so it
    /// picks the bedroom message; only stored values other than 0, 1 or 2 give the backyard
    /// message.
    /// </summary>
    public void FellObjectBackyard()
    {
        if (T_NeedShit == null) return;
        TextManager TM = T_NeedShit.GetComponent<TextManager>();
        if (TM != null)
        {
            TM.Stop();
            T_NeedShit.SetActive(true);
            TM.Add();

            int curVersion = PlayerPrefs.GetInt("CURVERSION");
            TMP_Text needText = T_NeedShit.GetComponent<TMP_Text>();
            if (needText != null)
            {
                if (curVersion == 0 || curVersion == 1 || curVersion == 2)
                {
                    needText.text = "Item fell out of bounds. It has been teleported in a bedroom";
                }
                else
                {
                    needText.text = "Item fell out of bounds. It has been teleported in the backyard";
                }
            }
        }
    }

    /// <summary>
    /// Drops whatever is held. Branches are tried in order: crossbow, H_DSH, H_FT, H_PTRAP, then
    /// everything else through Inventory.DropLogic. Only the first active model is handled. Every
    /// branch clears buttonClicked2 and hides Drop1, so a call with nothing held still resets the
    /// drop state.
    /// </summary>
    public void CheckItemDropping()
    {
        if (H_CR != null && H_CR.activeSelf == true)
        {
            H_CR.SetActive(false);
            // A loaded crossbow drops two objects: first a dart drop with CountItem 37, then the
            // crossbow with CountItem 1. The energy flag is lost along with the dart.
            if (IsCharged == true)
            {
                if (DropP != null && ItemDrop != null)
                {
                    GameObject dartDrop = Instantiate(ItemDrop, DropP.position, DropP.rotation);
                    if (dartDrop != null)
                    {
                        ItemSpawn spawn = dartDrop.GetComponent<ItemSpawn>();
                        if (spawn != null) spawn.CountItem = 37f;
                    }
                }

                IsCharged = false;
                if (DartHasEnergy == true) DartHasEnergy = false;
            }
            buttonClicked2 = false;
            if (Drop1 != null) Drop1.SetActive(false);
            if (DropP != null && ItemDrop != null)
            {
                GameObject crossbowDrop = Instantiate(ItemDrop, DropP.position, DropP.rotation);
                if (crossbowDrop != null)
                {
                    ItemSpawn spawn = crossbowDrop.GetComponent<ItemSpawn>();
                    if (spawn != null) spawn.CountItem = 1f;
                }
            }
        }
        else if (H_DSH != null && H_DSH.activeSelf == true)
        {
            // AmmoAmount is left as it is, so picking the gun up again keeps its rounds and
            // PickShooty picks the matching animation.
            H_DSH.SetActive(false);

            buttonClicked2 = false;
            if (Drop1 != null) Drop1.SetActive(false);
            if (DropP != null && ItemDrop != null)
            {
                GameObject shotgunDrop = Instantiate(ItemDrop, DropP.position, DropP.rotation);
                if (shotgunDrop != null)
                {
                    ItemSpawn spawn = shotgunDrop.GetComponent<ItemSpawn>();
                    if (spawn != null)
                    {
                        spawn.CountItem = 30f;
                        // The hand reset only runs when the drop spawned and has an ItemSpawn,
                        // since it sits inside that check.
                        if (ShotgunHandMain != null)
                        {
                            ShotgunHandMain.localPosition = ShotgunHandMain_ZeroPos;
                            ShotgunHandMain.localEulerAngles = ShotgunHandMain_ZeroRot;
                        }
                        if (ShotgunHandPipes != null)
                        {
                            Vector3 pipesRot = ShotgunHandPipes.localEulerAngles;
                            // Only the X angle is replaced, with a fixed value; Y and Z keep their
                            // current values.
                            ShotgunHandPipes.localEulerAngles = new Vector3(9.6f, pipesRot.y, pipesRot.z);
                        }
                    }
                }
            }
        }
        else if (H_FT != null && H_FT.activeSelf == true)
        {
            H_FT.SetActive(false);

            buttonClicked2 = false;
            if (Drop1 != null) Drop1.SetActive(false);
            if (DropPFreezeTrap != null && O_FT != null)
            {
                GameObject trapDrop = Instantiate(O_FT, DropPFreezeTrap.position, DropPFreezeTrap.rotation);
                if (trapDrop != null)
                {
                    Rigidbody trapRb = trapDrop.GetComponent<Rigidbody>();
                    // The impulse uses world forward, so the trap slides the same world direction
                    // whichever way the player faces.
                    if (trapRb != null) trapRb.AddForce(Vector3.forward * DropForceItem, ForceMode.Impulse);
                }
            }
        }
        else if (H_PTRAP != null && H_PTRAP.activeSelf == true)
        {
            H_PTRAP.SetActive(false);

            buttonClicked2 = false;
            if (Drop1 != null) Drop1.SetActive(false);
            if (DropPFreezeTrap != null && O_PTRAP != null)
            {
                GameObject trapDrop = Instantiate(O_PTRAP, DropPFreezeTrap.position, DropPFreezeTrap.rotation);
                if (trapDrop != null)
                {
                    Rigidbody trapRb = trapDrop.GetComponent<Rigidbody>();
                    if (trapRb != null) trapRb.AddForce(Vector3.forward * DropForceItem, ForceMode.Impulse);
                }
            }
        }
        else
        {
            buttonClicked2 = false;
            if (Drop1 != null) Drop1.SetActive(false);
            // Every held item without its own branch above (H_SG, spray, remote, keys and the
            // rest) is released by Inventory.
            if (Inventory != null) Inventory.DropLogic();
        }
    }
    #endregion

    #region Shooting

    /// <summary>
    /// Fires the H_SG shot. The muzzle flash, head animation and two noise objects are spawned
    /// before the ray, so they appear on a miss too. The ray starts at RayShoot1, runs along its
    /// forward axis up to Gun1RayDistance, and only sees GunLayers.
    /// </summary>
    public void ShootGun1()
    {
        if (RayShoot1 == null) return;
        Vector3 shotDirection = RayShoot1.TransformDirection(Vector3.forward);
        if (ShootHead != null) ShootHead.Play("shootGun");
        if (MuzzleFront != null && DropP != null) Instantiate(MuzzleFront, DropP.position, DropP.rotation);

        if (Noisy1 != null && Player != null) Instantiate(Noisy1, Player.transform.position, Player.transform.rotation);
        if (Noisy2 != null && Player != null) Instantiate(Noisy2, Player.transform.position, Player.transform.rotation);

        RaycastHit hit;
        string hitName;
        string hitTag;

        // On a hit, the checks below are separate ifs, not an else-if chain, so one hit can
        // trigger several handlers. The last step always pushes the hit Rigidbody.
        if (Physics.Raycast(RayShoot1.position, shotDirection, out hit, Gun1RayDistance, GunLayers))
        {
            if (IsPOWER == true)
			{
                if (ExplosionGas != null) Instantiate(ExplosionGas, hit.point, hit.collider.transform.rotation);
            }
            
            // Name and tag are read once here, so a rename further down (the plank) does not
            // change what later checks in this shot see.
            hitName = hit.collider.gameObject.name;
            hitTag = hit.collider.gameObject.tag;

            if (hitName == "CandleStick" || hitName == "CandleStick2" || hitName == "CandleStickCellar")
            {
                Rigidbody candleRb = hit.collider.GetComponent<Rigidbody>();
                if (candleRb != null)
                {
                    // Turning off isKinematic here, before the impulse at the end, lets the same
                    // shot knock the candle over.
                    candleRb.isKinematic = false;
                }
            }

            if (hitName == "WaterWheelMovable")
            {
                GameObject WheelTrigger = GameObject.Find("WaterWheelJumpscareTrigger");
                if (WheelTrigger != null)
                {
                    VentTriggerPush VTP = WheelTrigger.GetComponent<VentTriggerPush>();
                    if (VTP != null)
                    {
                        // The handler sits on a separate object found by name, not on the one that
                        // was hit. If no object carries that name, nothing happens.
                        VTP.HitI();
                    }
                }
            }

            if (hitName == "Cowleg")
            {
                CowlegRuin CO = hit.collider.GetComponent<CowlegRuin>();
                if (CO != null)
                {
                    CO.RuinMeat();
                }
            }

            if (hitName == "ShootableTargetCollider")
            {
                StealDoorHit Target = hit.collider.GetComponent<StealDoorHit>();
                if (Target != null)
                {
                    Target.OpenIt();
                }
            }

            if (hitName == "SpiderAtticParent")
            {
                AtticSpider AT = hit.collider.GetComponent<AtticSpider>();
                if (AT != null)
                {
                    AT.Dies();
                }
            }

            if (hitName == "RobotProtect")
            {
                AI_RobotEnemy AR = hit.collider.GetComponent<AI_RobotEnemy>();
                if (AR != null)
                {
                    AR.KillRobot();
                }
            }

            if (hitName == "PlankAttic" || hitName == "PlankaOH")
            {
                Rigidbody plankRb = hit.collider.GetComponent<Rigidbody>();
                if (plankRb != null)
                {
                    // As with candles, the plank becomes physical before the final impulse, so
                    // this shot moves it.
                    plankRb.isKinematic = false;
                }

                // Turns the shot plank into a pickup. The ItemSeedData named "Plank" lets the look
                // chain's generic branch pick it up through Inventory. The new name stops both the
                // shot handler and the hammer branches from matching it again, so the component is
                // added only once.
                hit.collider.gameObject.AddComponent<ItemSeedData>().itemName = "Plank";
                hit.collider.gameObject.name = "PlankaKnocked";
                hit.collider.gameObject.AddComponent<OutlineCheck>();

            }

            if (hitName == "SpiderAtticButtonClose")
            {
                AtticSpiderButton spiderButton = hit.collider.GetComponent<AtticSpiderButton>();
                if (spiderButton != null)
                {
                    spiderButton.StopSpider();
                }
            }

            if (hitName == "CameraBase")
            {
                CameraSmack cameraSmack = hit.collider.GetComponent<CameraSmack>();
                if (cameraSmack != null)
                {
                    cameraSmack.SmackCam();
                }
            }

            if (hitTag == "BearTrapActivated")
			{
                BearTrapLogic BT = hit.collider.GetComponent<BearTrapLogic>();
                if (BT != null)
                {
                    BT.ShootGun();
                }
            }

            if (hitName == "Rat1" || hitName == "Rat2")
            {
                RatEnemy RE = hit.collider.GetComponent<RatEnemy>();
                // A hit rat gets its WaitingTime set to 120; the effect of that value lies in
                // RatEnemy.
                if (RE != null) RE.WaitingTime = 120f;
            }

            if (hitName == "CrowNest" || hitName == "CrowEat")
            {
                if (CM != null) CM.KillAssBird();
            }

            if (hitTag == "mom")
            {
                // MomShoot runs only once, while MomKilled is still false. Blood is spawned on
                // every hit regardless.
                if (EnemyControl != null && EnemyControl.MomKilled == false)
                {
                    EnemyControl.MomShoot();
                }

                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }
            if (hitTag == "bloodshootable")
            {
                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            if (hitTag == "spiderMom")
            {
                AI_MomSpider AI_MS = hit.collider.GetComponent<AI_MomSpider>();

                if (AI_MS != null)
                {
                    // HitMom runs only while the component's IsHit is false, so repeated shots
                    // during the hit state are ignored. Blood still spawns each time.
                    if (AI_MS.IsHit == false)
                    {
                        AI_MS.HitMom();
                    }
                }

                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            if (hitTag == "granpa")
            {
                AI_Grandpa getGrandpa = null;
                // The CaughtPlayer flag is read from the enemy object EnemyControl holds, not from
                // the object that was hit. Without that object the death call is skipped.
                if (EnemyControl != null && EnemyControl.Grandpa != null) getGrandpa = EnemyControl.Grandpa.GetComponent<AI_Grandpa>();

                // The death call is skipped if Grandpa is already dead or has caught the player.
                // The impact and blood effects still spawn.
                if (EnemyControl != null && EnemyControl.GrandpaKilled == false && getGrandpa != null && !getGrandpa.CaughtPlayer)
                {
                    EnemyControl.GrandpaDeathS();
                }

                if (ImpactLord != null)
                {
                    Instantiate(ImpactLord, hit.point, hit.transform.rotation);
                }

                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            if (hitTag == "granpasoffa")
            {
                AI_Grandpa getGrandpa = null;
                if (EnemyControl != null && EnemyControl.Grandpa != null) getGrandpa = EnemyControl.Grandpa.GetComponent<AI_Grandpa>();
                // Same guard as the "granpa" tag, but the death call used is GrandpaDeathSBed.
                if (EnemyControl != null && EnemyControl.GrandpaKilled == false && getGrandpa != null && !getGrandpa.CaughtPlayer)
                {
                    EnemyControl.GrandpaDeathSBed();
                }
                if (ImpactLord != null)
                {
                    Instantiate(ImpactLord, hit.point, hit.transform.rotation);
                }

                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            if (hitTag == "granny")
            {
                AI_Granny getGranny = null;
                if (EnemyControl != null && EnemyControl.Granny != null) getGranny = EnemyControl.Granny.GetComponent<AI_Granny>();
                // Same guard as Grandpa, using GrannyKilled and the Granny object's CaughtPlayer
                // flag.
                if (EnemyControl != null && EnemyControl.GrannyKilled == false && getGranny != null && !getGranny.CaughtPlayer)
                {
                    EnemyControl.GrannyDeathS();
                }

                if (ImpactLord != null)
                {
                    Instantiate(ImpactLord, hit.point, hit.transform.rotation);
                }


                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            // Items are recognised by their ItemSeedData name, not by the object name. Destroy is
            // deferred to the end of the frame, so the Rigidbody push below still reaches a
            // destroyed gas can or melon.
            ItemSeedData getItemSeedData = hit.collider.gameObject.GetComponent<ItemSeedData>();
            if (getItemSeedData != null)
            {
                if (getItemSeedData.itemName == "Gas")
                {
                    if (ExplosionGas != null)
                    {
                        Instantiate(ExplosionGas,
                            hit.collider.transform.position,
                            hit.collider.transform.rotation);
                    }

                    Destroy(hit.collider.gameObject);
                }
                else if (getItemSeedData.itemName == "Melon")
                {

                    if (MelonBlown != null)
                    {
                        // The shared MelonBlown object takes the melon's position and rotation,
                        // then is activated in its place.
                        MelonBlown.transform.position = hit.collider.transform.position;
                        MelonBlown.transform.rotation = hit.collider.transform.rotation;
                        MelonBlown.SetActive(true);
                    }

                    Destroy(hit.collider.gameObject);
                }
            }

            if (hitTag == "Santa")
            {
                if (LF != null)
                {
                    // KnockedOut runs only while Hurt is false, so a second hit during that state
                    // is ignored.
                    if (!LF.Hurt)
                    {
                        LF.KnockedOut();
                    }
                }
            }

            if (hitName == "Screwdriver")
            {
				{
                    // Moves a shot screwdriver to the "Item" layer by layer name.
                    hit.collider.gameObject.layer = LayerMask.NameToLayer("Item");
                }
            }
            if (hitName == "CanScrewDriver")
			{
				{
                    // The shot holder moves to "Default" and ScrewdriverStanding moves to "Item",
                    // so the standing screwdriver ends up on the item layer.
                    hit.collider.gameObject.layer = LayerMask.NameToLayer("Default");
				
				}

                if (ScrewdriverStanding != null)
                {
					{
                        ScrewdriverStanding.layer = LayerMask.NameToLayer("Item");
					}
				}
			}
			

            if (hitName == "RemoteControlRat")
            {
                RemoteRat RM = hit.collider.gameObject.GetComponent<RemoteRat>();
                if (RM != null) RM.Impact();
            }

            if (hitName == "SpiderWall")
			{
                // The component is looked up on the parents, so a hit on a child collider still
                // reaches it.
                SpiderWall SW = hit.collider.gameObject.GetComponentInParent<SpiderWall>();
                if (SW != null) SW.DeathInitiates();
            }

            Rigidbody hitRb = hit.collider.GetComponent<Rigidbody>();
            if (hitRb != null)
            {
                // Impulse along the shot direction, scaled by ImpactS1. It reaches any Rigidbody
                // hit, including ones freed earlier in this same shot.
                hitRb.AddForce(shotDirection * ImpactS1, ForceMode.Impulse);
            }
        }
    }

    /// <summary>
    /// Fires the H_DSH shot the same way ShootGun1 does, from RayShoot2, up to Gun2RayDistance and
    /// with ImpactS2. It handles the same set of names and tags, checked in a different order. Each
    /// test compares the name or tag read once before the checks, so the order does not change the
    /// result. On a hit it also plays ImpactSound at the hit point.
    /// </summary>
    public void ShootGun2()
    {
        if (RayShoot2 == null) return;
        Vector3 shotDirection = RayShoot2.TransformDirection(Vector3.forward);
        if (ShootHead != null) ShootHead.Play("shootGun");
        if (MuzzleFront != null && DropP != null) Instantiate(MuzzleFront, DropP.position, DropP.rotation);

        if (Noisy1 != null && Player != null) Instantiate(Noisy1, Player.transform.position, Player.transform.rotation);
        if (Noisy2 != null && Player != null) Instantiate(Noisy2, Player.transform.position, Player.transform.rotation);

        RaycastHit hit;
        string hitName;
        string hitTag;

        if (Physics.Raycast(RayShoot2.position, shotDirection, out hit, Gun2RayDistance, GunLayers))
        {
            if (IsPOWER == true)
			{
                if (ExplosionGas != null) Instantiate(ExplosionGas, hit.point, hit.collider.transform.rotation);
            }

            if (ImpactSound != null)
			{
                // PlayClipAtPoint creates a temporary source at the hit point, so the sound comes
                // from the target, not from the player.
                AudioSource.PlayClipAtPoint(ImpactSound, hit.point);
			}
            
            hitName = hit.collider.gameObject.name;
            hitTag = hit.collider.gameObject.tag;

            if (hitName == "CandleStick" || hitName == "CandleStick2" || hitName == "CandleStickCellar")
            {
                Rigidbody candleRb = hit.collider.GetComponent<Rigidbody>();
                if (candleRb != null)
                {
                    candleRb.isKinematic = false;
                }
            }

            if (hitName == "WaterWheelMovable")
            {
                GameObject WheelTrigger = GameObject.Find("WaterWheelJumpscareTrigger");
                if (WheelTrigger != null)
                {
                    VentTriggerPush VTP = WheelTrigger.GetComponent<VentTriggerPush>();
                    if (VTP != null)
                    {
                        VTP.HitI();
                    }
                }
            }

            if (hitName == "Cowleg")
            {
                CowlegRuin CO = hit.collider.GetComponent<CowlegRuin>();
                if (CO != null)
                {
                    CO.RuinMeat();
                }
            }

            if (hitName == "ShootableTargetCollider")
            {
                StealDoorHit Target = hit.collider.GetComponent<StealDoorHit>();
                if (Target != null)
                {
                    Target.OpenIt();
                }
            }

            if (hitTag == "BearTrapActivated")
            {
                BearTrapLogic BT = hit.collider.GetComponent<BearTrapLogic>();
                if (BT != null)
                {
                    BT.ShootGun();
                }
            }

            if (hitName == "Rat1" || hitName == "Rat2")
            {
                RatEnemy RE = hit.collider.GetComponent<RatEnemy>();
                if (RE != null) RE.WaitingTime = 120f;
            }

            if (hitTag == "bloodshootable")
            {
                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            if (hitName == "SpiderAtticParent")
            {
                AtticSpider AT = hit.collider.GetComponent<AtticSpider>();
                if (AT != null)
                {
                    AT.Dies();
                }
            }

            if (hitName == "RobotProtect")
            {
                AI_RobotEnemy AR = hit.collider.GetComponent<AI_RobotEnemy>();
                if (AR != null)
                {
                    AR.KillRobot();
                }
            }

            if (hitName == "CrowNest" || hitName == "CrowEat")
            {
                if (CM != null) CM.KillAssBird();
            }

            if (hitName == "PlankAttic" || hitName == "PlankaOH")
            {
                Rigidbody plankRb = hit.collider.GetComponent<Rigidbody>();
                if (plankRb != null)
                {
                    plankRb.isKinematic = false;
                }

                // Same conversion as in ShootGun1: the plank becomes an Inventory pickup named
                // "Plank", and the rename stops it matching again.
                hit.collider.gameObject.AddComponent<ItemSeedData>().itemName = "Plank";
                hit.collider.gameObject.name = "PlankaKnocked";
                hit.collider.gameObject.AddComponent<OutlineCheck>();

            }

            if (hitName == "SpiderAtticButtonClose")
            {
                AtticSpiderButton spiderButton = hit.collider.GetComponent<AtticSpiderButton>();
                if (spiderButton != null)
                {
                    spiderButton.StopSpider();
                }
            }

            if (hitName == "CameraBase")
            {
                CameraSmack cameraSmack = hit.collider.GetComponent<CameraSmack>();
                if (cameraSmack != null)
                {
                    cameraSmack.SmackCam();
                }
            }

            if (hitTag == "spiderMom")
            {
                AI_MomSpider AI_MS = hit.collider.GetComponent<AI_MomSpider>();

                if (AI_MS != null)
                {
                    if (AI_MS.IsHit == false)
                    {
                        AI_MS.HitMom();
                    }
                }

                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            if (hitTag == "granpasoffa")
            {
                AI_Grandpa getGrandpa = null;
                if (EnemyControl != null && EnemyControl.Grandpa != null) getGrandpa = EnemyControl.Grandpa.GetComponent<AI_Grandpa>();
                if (EnemyControl != null && EnemyControl.GrandpaKilled == false && getGrandpa != null && !getGrandpa.CaughtPlayer)
                {
                    EnemyControl.GrandpaDeathSBed();
                }
                if (ImpactLord != null)
                {
                    Instantiate(ImpactLord, hit.point, hit.transform.rotation);
                }

                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            if (hitTag == "granpa")
            {
                AI_Grandpa getGrandpa = null;
                if (EnemyControl != null && EnemyControl.Grandpa != null) getGrandpa = EnemyControl.Grandpa.GetComponent<AI_Grandpa>();

                if (EnemyControl != null && EnemyControl.GrandpaKilled == false && getGrandpa != null && !getGrandpa.CaughtPlayer)
                {
                    EnemyControl.GrandpaDeathS();
                }

                if (ImpactLord != null)
                {
                    Instantiate(ImpactLord, hit.point, hit.transform.rotation);
                }

                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            if (hitTag == "granny")
            {
                AI_Granny getGranny = null;
                if (EnemyControl != null && EnemyControl.Granny != null) getGranny = EnemyControl.Granny.GetComponent<AI_Granny>();
                if (EnemyControl != null && EnemyControl.GrannyKilled == false && getGranny != null && !getGranny.CaughtPlayer)
                {
                    EnemyControl.GrannyDeathS();
                }

                if (ImpactLord != null)
                {
                    Instantiate(ImpactLord, hit.point, hit.transform.rotation);
                }


                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            if (hitTag == "Santa")
            {
                if (LF != null)
                {
                    if (!LF.Hurt)
                    {
                        LF.KnockedOut();
                    }
                }
            }

			if (hitName == "Screwdriver")
			{
				{
					hit.collider.gameObject.layer = LayerMask.NameToLayer("Item");
				}
			}
			if (hitName == "CanScrewDriver")
			{
				{
					hit.collider.gameObject.layer = LayerMask.NameToLayer("Default");
				}

                if (ScrewdriverStanding != null)
                {
                    {
                        ScrewdriverStanding.layer = LayerMask.NameToLayer("Item");
                    }
                }
            }

            if (hitTag == "mom")
            {
                if (EnemyControl != null && EnemyControl.MomKilled == false)
                {
                    EnemyControl.MomShoot();
                }

                if (BloodEffect != null)
                {
                    Instantiate(BloodEffect, hit.point, hit.transform.rotation);
                }
            }

            ItemSeedData getItemSeedData = hit.collider.gameObject.GetComponent<ItemSeedData>();
            if (getItemSeedData != null)
            {
                if (getItemSeedData.itemName == "Gas")
                {
                    if (ExplosionGas != null)
                    {
                        Instantiate(ExplosionGas,
                            hit.collider.transform.position,
                            hit.collider.transform.rotation);
                    }

                    Destroy(hit.collider.gameObject);
                }
                else if (getItemSeedData.itemName == "Melon")
                {

                    if (MelonBlown != null)
                    {
                        MelonBlown.transform.position = hit.collider.transform.position;
                        MelonBlown.transform.rotation = hit.collider.transform.rotation;
                        MelonBlown.SetActive(true);
                    }

                    Destroy(hit.collider.gameObject);
                }
            }


            if (hitName == "RemoteControlRat")
            {
                RemoteRat RM = hit.collider.gameObject.GetComponent<RemoteRat>();
                if (RM != null) RM.Impact();
            }

            if (hitName == "SpiderWall")
            {
                SpiderWall SW = hit.collider.gameObject.GetComponentInParent<SpiderWall>();
                if (SW != null) SW.DeathInitiates();
            }

            Rigidbody hitRb = hit.collider.GetComponent<Rigidbody>();
            if (hitRb != null)
            {
                // Final push on any hit Rigidbody, scaled by ImpactS2.
                hitRb.AddForce(shotDirection * ImpactS2, ForceMode.Impulse);
            }
        }
    }
    #endregion

    #region Update
    /// <summary>
    /// Runs each frame in a fixed order: ammo and crossbow visuals, per-weapon fire input, interact
    /// and drop input, then a pause return. After that come prompt visibility, the pending drop,
    /// the two drop-check rays, the interaction ray with its look chain, and the one-time hints.
    /// The interact step depends on Ring from the previous frame, and the look chain consumes the
    /// flag it sets.
    /// </summary>
    private void Update()
    {
        // Exact float checks. Only 0, 1 and 2 change the icons, and any other value leaves them as
        // they were.
        if (AmmoAmount == 0f)
        {
            if (AmmoUI1 != null) AmmoUI1.SetActive(false);
            if (AmmoUI2 != null) AmmoUI2.SetActive(false);
        }
        else if (AmmoAmount == 1f)
        {
            if (AmmoUI1 != null) AmmoUI1.SetActive(true);
            if (AmmoUI2 != null) AmmoUI2.SetActive(false);
        }
        else if (AmmoAmount == 2f)
        {
            if (AmmoUI1 != null) AmmoUI1.SetActive(true);
            if (AmmoUI2 != null) AmmoUI2.SetActive(true);
        }

        {
            // This runs even while paused and whether or not the crossbow is held, so the crossbow
            // models and H_TD always match IsCharged.
            if (IsCharged == false)
            {
                if (H_TD != null) H_TD.SetActive(false);
                if (UnchargedCrossbow != null) UnchargedCrossbow.SetActive(true);
                if (ChargedCrossbow != null) ChargedCrossbow.SetActive(false);
            }
            else
            {
                if (UnchargedCrossbow != null) UnchargedCrossbow.SetActive(false);
                if (ChargedCrossbow != null) ChargedCrossbow.SetActive(true);
                if (H_TD != null) H_TD.SetActive(true);
            }
        }

        // Read once per frame. Without a Player or a FallingHolder, every falling and landing
        // check below counts as not falling.
        FallingHolder fallingHolder = null;
        if (Player != null) fallingHolder = Player.GetComponent<FallingHolder>();

        // Firing the crossbow needs all of these: not paused, not jumpscared, loaded, ShootKey
        // pressed this frame, not falling or landing, not jumping through a window, and CanDropDis
        // from the previous frame.
        if (H_CR != null && H_CR.activeSelf == true && !Paused.IsPaused)
        {
            if (PlayerStatus == null || PlayerStatus.IsJumpscared == false)
            {
                if (IsCharged == true)
                {
                    if (Input.GetKeyDown(ShootKey) && !Paused.IsPaused)
                    {
                        if (fallingHolder == null || (fallingHolder.isFalling == false && fallingHolder.isLanding == false))
                        {
                            if (WJ == null || WJ.IsJumping == false)
                            {
                                if (CanDropDis == true)
                                {
                                    // Cleared before the dart spawns, so the next frame swaps to
                                    // the unloaded model and the loaded prompt goes away.
                                    IsCharged = false;
                                    AudioSource audioSource = GetComponent<AudioSource>();
                                    if (audioSource != null && ShootCross != null) audioSource.PlayOneShot(ShootCross);
                                    if (DartShoot != null && SpawnDart != null)
                                    {
                                        GameObject dartObject = Instantiate(DartShoot, SpawnDart.position, SpawnDart.rotation);
                                        if (dartObject != null)
                                        {
                                            Rigidbody dartRb = dartObject.GetComponent<Rigidbody>();
                                            // The impulse follows the spawned dart's forward axis,
                                            // which comes from SpawnDart's rotation.
                                            if (dartRb != null) dartRb.AddForce(dartObject.transform.forward * ShootSpeed, ForceMode.Impulse);
                                            // The energy passes to this one dart and is then
                                            // cleared, so only the next shot after charging
                                            // carries it.
                                            if (DartHasEnergy == true)
                                            {
                                                Dart dart = dartObject.GetComponent<Dart>();
                                                if (dart != null) dart.EnergyFilled = true;
                                                DartHasEnergy = false;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The prompt depends only on being loaded. It stays visible while falling or
                    // jumping even though firing is refused then.
                    if (ShootCB1 != null) ShootCB1.SetActive(true);
                }
                else
                {
                    if (ShootCB1 != null) ShootCB1.SetActive(false);
                }
            }
            else
            {
                if (ShootCB1 != null) ShootCB1.SetActive(false);
            }
        }
        else
        {
            if (ShootCB1 != null) ShootCB1.SetActive(false);
        }

        if (H_SPRAY != null && H_SPRAY.activeSelf == true && !Paused.IsPaused)
        {
            if (PlayerStatus == null || PlayerStatus.IsJumpscared == false)
            {
                // While the spray effect is playing, this whole block is skipped and the prompt is
                // hidden, so a press during an active spray is neither used nor answered.
                if (EffectSpray == null || EffectSpray.isPlaying == false)
                {
                    if (SprayLeft > 0)
                    {
                        if (Input.GetKeyDown(ShootKey) && !Paused.IsPaused)
                        {
                            if (fallingHolder == null || (fallingHolder.isFalling == false && fallingHolder.isLanding == false))
                            {
                                if (WJ == null || WJ.IsJumping == false)
                                {
                                    if (CanDropDis == true)
                                    {
                                        // Uses are counted first, then the effect and the source's
                                        // own clip start. Play restarts this object's shared
                                        // AudioSource and can cut off a PlayOneShot already
                                        // playing on it.
                                        SprayLeft--;

                                        if (EffectSpray != null) EffectSpray.Play();

                                        UnityEngine.AudioSource audioSource = GetComponent<UnityEngine.AudioSource>();
                                        if (audioSource != null) audioSource.Play();
                                    }
                                }
                            }
                        }

                        if (SprayB != null) SprayB.SetActive(true);
                    }
                    else
                    {
                        if (SprayB != null) SprayB.SetActive(false);
                        // This message skips the falling, jumping and CanDropDis checks, so it
                        // shows whenever the empty spray is triggered.
                        if (Input.GetKeyDown(ShootKey)) ShowNeedText("It's empty");
                    }
                }
                else
                {

                    if (SprayB != null) SprayB.SetActive(false);
                }
            }
            else
            {
                if (SprayB != null) SprayB.SetActive(false);
            }
        }
        else
        {
            if (SprayB != null) SprayB.SetActive(false);
        }

        // The remote only reacts while HP.usedRemote is false (or HP is missing), the game is not
        // paused and the player is not jumpscared. Outside that, UseB is hidden.
        if (H_RC != null && H_RC.activeSelf == true && (HP == null || HP.usedRemote == false) && !Paused.IsPaused && (PlayerStatus == null || PlayerStatus.IsJumpscared == false))
        {
            if (IsCloseRemote == true)
            {
                if (Input.GetKeyDown(ShootKey) && !Paused.IsPaused)
                {
                    if (fallingHolder == null || (fallingHolder.isFalling == false && fallingHolder.isLanding == false))
                    {
                        if (WJ == null || WJ.IsJumping == false)
                        {
                            if (CanDropDis == true)
                            {
                                // Firing the remote needs the player close enough, not falling or
                                // jumping, and CanDropDis set. The click sound plays after the HP
                                // call.
                                if (HP != null) HP.OpenRemote();
                                UnityEngine.AudioSource audioSource = GetComponent<UnityEngine.AudioSource>();
                                if (audioSource != null && ClickRemote != null) audioSource.PlayOneShot(ClickRemote);
                            }
                        }
                    }
                }

                if (UseB != null) UseB.SetActive(true);
            }
            else
            {
                if (UseB != null) UseB.SetActive(true);
                if (Input.GetKeyDown(ShootKey))
                {
                    UnityEngine.AudioSource audioSource = GetComponent<UnityEngine.AudioSource>();
                    if (audioSource != null && ClickRemote != null) audioSource.PlayOneShot(ClickRemote);
                    ShowNeedText("I need to get closer");
                }
            }
        }
        else
        {
            if (UseB != null) UseB.SetActive(false);
        }

        // Unlike the crossbow, spray and remote, neither shotgun checks CanDropDis, so both can
        // fire while a GunLayers object blocks the drop ray.
        if (H_SG != null && H_SG.activeSelf == true && !Paused.IsPaused)
        {
            if (PlayerStatus == null || PlayerStatus.IsJumpscared == false)
            {
                if (LoadedGun == true)
                {
                    if (Input.GetKeyDown(ShootKey) && !Paused.IsPaused)
                    {
                        if (fallingHolder == null || (fallingHolder.isFalling == false && fallingHolder.isLanding == false))
                        {
                            if (WJ == null || WJ.IsJumping == false)
                            {
                                Animation AN = H_SG.GetComponentInChildren<Animation>();
                                // A shot is refused while any clip on the gun is playing, so the
                                // player cannot fire during the pickup or load animation.
                                if (AN != null && AN.isPlaying == false)
                                {
                                    // The round is spent before the ray is cast, and the Shoot
                                    // animation crossfades in at the same time.
                                    LoadedGun = false;
                                    AN.Stop();
                                    AN.CrossFade("Shoot");
                                    ShootGun1();
                                }
                            }
                        }
                    }

                    if (ShootB1 != null) ShootB1.SetActive(true);
                }
                else
                {
                    if (ShootB1 != null) ShootB1.SetActive(false);
                    if (Input.GetKeyDown(ShootKey))
                    {
                        AudioSource audioSource = GetComponent<AudioSource>();
                        if (audioSource != null && EmptyGun != null) audioSource.PlayOneShot(EmptyGun);
                    }
                }
            }
            else
            {
                if (ShootB1 != null) ShootB1.SetActive(false);
            }
        }
        else
        {
            if (ShootB1 != null) ShootB1.SetActive(false);
        }

        // The round counter UI shows while H_DSH is held and the player is not jumpscared, even
        // when the gun is empty.
        if (H_DSH != null && H_DSH.activeSelf == true && !Paused.IsPaused)
        {
            if (PlayerStatus == null || PlayerStatus.IsJumpscared == false)
            {
                if (AmmoCounterUI != null) AmmoCounterUI.SetActive(true);
                if (AmmoAmount > 0f)
                {
                    if (Input.GetKeyDown(ShootKey) && !Paused.IsPaused)
                    {
                        if (fallingHolder == null || (fallingHolder.isFalling == false && fallingHolder.isLanding == false))
                        {
                            if (WJ == null || WJ.IsJumping == false)
                            {
                                Animation AN = H_DSH.GetComponent<Animation>();
                                // For example, from 2 rounds a press plays "ShootShooty" and
                                // leaves 1. The next plays "ShootShootyEmpty" and leaves 0.
                                // Further presses only play EmptyGun. No shot fires while a clip
                                // on the gun is playing.
                                if (AmmoAmount == 1f)
                                {
                                    if (AN != null && AN.isPlaying == false)
                                    {
                                        AmmoAmount--;
                                        AN.Stop();
                                        AN.Play("ShootShootyEmpty");
                                        ShootGun2();
                                    }
                                }
                                else if (AmmoAmount == 2f)
                                {
                                    if (AN != null && AN.isPlaying == false)
                                    {
                                        AmmoAmount--;
                                        AN.Stop();
                                        AN.Play("ShootShooty");
                                        ShootGun2();
                                    }
                                }
                            }
                        }
                    }

                    if (ShootB2 != null) ShootB2.SetActive(true);
                }
                else
                {
                    if (ShootB2 != null) ShootB2.SetActive(false);
                    if (Input.GetKeyDown(ShootKey))
                    {
                        AudioSource audioSource = GetComponent<AudioSource>();
                        if (audioSource != null && EmptyGun != null) audioSource.PlayOneShot(EmptyGun);
                    }
                }
            }
            else
            {
                if (AmmoCounterUI != null) AmmoCounterUI.SetActive(false);
                if (ShootB2 != null) ShootB2.SetActive(false);
            }
        }
        else
        {
            if (AmmoCounterUI != null) AmmoCounterUI.SetActive(false);
            if (ShootB2 != null) ShootB2.SetActive(false);
        }

        // Turns the MainInteract press into buttonClicked, but only while Ring is already up from
        // the previous frame's look and the player is free to act. The look chain below acts on it
        // in this same frame.
        if (Input.GetKeyDown(MainInteract) && Ring != null && Ring.activeSelf == true && !Paused.IsPaused)
        {
            if (fallingHolder == null || (fallingHolder.isFalling == false && fallingHolder.isLanding == false))
            {
                if (WJ == null || WJ.IsJumping == false)
                {
                    if (PlayerStatus == null || PlayerStatus.IsJumpscared == false)
                    {
                        buttonClicked = true;
                    }
                }
            }
        }

        // Dropping only checks landing, not falling, so an item can be dropped mid-fall. It also
        // needs CanDropDis from the previous frame.
        if (Input.GetKeyDown(DropKey) && Drop1 != null && Drop1.activeSelf == true && !Paused.IsPaused)
        {
            if (fallingHolder == null || fallingHolder.isLanding == false)
            {
                if (WJ == null || WJ.IsJumping == false)
                {
                    if (PlayerStatus == null || PlayerStatus.IsJumpscared == false)
                    {
                        if (CanDropDis == true)
                        {
                            buttonClicked2 = true;
                        }
                    }
                }
            }
        }

        // Everything below stops while paused. Ring, the prompts, DropP and CanDropDis keep their
        // last values until play resumes.
        if (Paused.IsPaused) return;

        // True only when the player is not landing, not jumping and not jumpscared. It enables the
        // action labels and ammo icons without activating or deactivating their GameObjects.
        bool ElementsEnabled = false;

        if (fallingHolder == null || fallingHolder.isLanding == false)
        {
            if (WJ == null || WJ.IsJumping == false)
            {
                if (PlayerStatus == null || PlayerStatus.IsJumpscared == false)
                {
                    ElementsEnabled = true;
                }
            }
        }

        if (Space != null) Space.enabled = ElementsEnabled;
        if (Shoot1 != null) Shoot1.enabled = ElementsEnabled;
        if (Shoot2 != null) Shoot2.enabled = ElementsEnabled;
        if (Shoot3 != null) Shoot3.enabled = ElementsEnabled;
        if (SprayShoot != null) SprayShoot.enabled = ElementsEnabled;
        if (Use != null) Use.enabled = ElementsEnabled;
        if (AmmoUI2 != null) 
        {
            Image ammoImage2 = AmmoUI2.GetComponent<Image>();
            if (ammoImage2 != null) ammoImage2.enabled = ElementsEnabled;
        }
        if (AmmoUI1 != null)
        {
            Image ammoImage1 = AmmoUI1.GetComponent<Image>();
            if (ammoImage1 != null) ammoImage1.enabled = ElementsEnabled;
        }
        if (Crosshair != null)
        {
            bool UI_Active = false;
            // Any one of the three E-button objects being active hides the crosshair.
            if (EButton_Door != null && EButton_Door.gameObject.activeSelf == true) UI_Active = true;
            if (EButton_Pick != null && EButton_Pick.gameObject.activeSelf == true) UI_Active = true;
            if (EButtonWinch != null && EButtonWinch.gameObject.activeSelf == true) UI_Active = true;

            Crosshair.enabled = !UI_Active;
        }

        //Drop
        if (buttonClicked2 == true && !Paused.IsPaused)
        {
            if (PlayerStatus == null || PlayerStatus.IsJumpscared == false)
            {
                CheckItemDropping();
            }
        }

        Vector3 lookDirection = transform.TransformDirection(Vector3.forward);
        // The drop check hits the nearest GunLayers object within RaycastCheckItemDis. For
        // example, a wall 0.5 units ahead with a check distance of 1 sets CanDropDis false, a
        // "HoleGrid" in the same place sets it true, and nothing within range also sets it true.
        if (Physics.Raycast(transform.position, lookDirection, out RaycastHit dropCheckHit, RaycastCheckItemDis, GunLayers))
        {
            if (dropCheckHit.collider != null && dropCheckHit.collider.gameObject.name == "HoleGrid")
            {
                CanDropDis = true;
            }
            else
            {
                CanDropDis = false;
            }
        }
        else
        {
            CanDropDis = true;
        }

        // This ray has no layer mask and a fixed 0.6-unit length. If its nearest hit is
        // "HoleGrid", DropP moves to the grid point; any other result moves DropP back to the
        // normal point.
        if (Physics.Raycast(transform.position, lookDirection, out RaycastHit gridHit, 0.6f))
        {
            if (gridHit.collider != null && gridHit.collider.gameObject.name == "HoleGrid")
            {
                if (DropPointGridsPos != null && DropP != null) DropP.position = DropPointGridsPos.position;
            }
            else
            {
                if (DropPointNormalPos != null && DropP != null) DropP.position = DropPointNormalPos.position;
            }
        }
        else
        {
            if (DropPointNormalPos != null && DropP != null) DropP.position = DropPointNormalPos.position;
        }

        // Visible only in the editor's Scene view. It uses the same origin, direction and length
        // as the interaction ray below, but none of its layer mask.
        Debug.DrawRay(transform.position, lookDirection * RaycastDis, Color.white);

        // With nothing usable in view, all prompts, the pending interact and the hold-driven HP
        // flags are reset. Returning here also skips the one-time pickup hints at the end of
        // Update.
        if (!Physics.Raycast(transform.position, lookDirection, out RaycastHit hit, RaycastDis, LayersIncluded))
        {
            TurnOffItemTexts();
            buttonClicked = false;
            if (Ring != null) Ring.SetActive(false);
            if (FuelTankButton != null) FuelTankButton.SetActive(false);
            if (HP != null) { HP.FillingTank = false; HP.RotatingWinch = false; }
            if (RotateWinchButton != null) RotateWinchButton.SetActive(false);
            return;
        }

        // Falling, landing, jumping through a window or a jumpscare gives the same reset and early
        // return as a miss, so nothing can be used mid-action.
        if ((fallingHolder != null && (fallingHolder.isFalling == true || fallingHolder.isLanding == true)) || (WJ != null && (WJ.IsJumping == true)) || (PlayerStatus != null && PlayerStatus.IsJumpscared == true))
        {
            TurnOffItemTexts();
            buttonClicked = false;
            if (Ring != null) Ring.SetActive(false);
            if (FuelTankButton != null) FuelTankButton.SetActive(false);
            if (HP != null) { HP.FillingTank = false; HP.RotatingWinch = false; }
            if (RotateWinchButton != null) RotateWinchButton.SetActive(false);
            return;
        }

        // From here on, the first branch whose name or tag matches wins. Branches with an extra
        // condition in their else-if let the look fall through to later branches. When a branch
        // matches by name but its inner check fails, it does nothing, and Ring, the labels and
        // buttonClicked keep what the previous frame left.
        string hitName = hit.collider.gameObject.name;
        string hitTag = hit.collider.gameObject.tag;

        if (hitName == "HatchSpiderCellarClosed")
        {
            if (HP != null && HP.SpiderCellarDone == false)
            {
                UnityEngine.AudioSource audioSource = GetComponent<UnityEngine.AudioSource>();
                // The interaction is refused while this object's AudioSource still plays anything,
                // so the locked sound has to end before another try.
                if (audioSource == null || audioSource.isPlaying == false)
                {
                    TurnOffItemTexts();
                    if (Ring != null) Ring.SetActive(true);
                    if (buttonClicked == true)
                    {
                        buttonClicked = false;

                        if (H_SPIDERK == null || H_SPIDERK.activeSelf == false)
                        {
                            if (audioSource != null && LockedSafe != null) audioSource.PlayOneShot(LockedSafe);
                            ShowNeedText("I need a spider key");
                        }
                        else
                        {
                            H_SPIDERK.SetActive(false);
                            if (Drop1 != null) Drop1.SetActive(false);
                            // HP is known to be non-null here from the outer check.
                            HP.OpenHatchSpiderCellar();
                            StopSetOfTexts();
                            if (Ring != null) Ring.SetActive(false);
                        }
                    }
                }
            }
        }
        else if (hitName == "WheelCrankCollider")
        {
            // Pattern used by most branches that consume a held item: the labels are hidden and
            // Ring shown; on a press the flag is cleared; if the required H_ model is active it is
            // deactivated, Drop1 hidden, the HP step called, the message stopped and Ring hidden;
            // otherwise a need message is shown.
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_WC != null && H_WC.activeSelf == true)
                {
                    H_WC.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.WheelCrankRotate();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need a wheel crank");
                }
            }
        }
        else if (hitName == "ironDoorLock")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_WS != null && H_WS.activeSelf == true)
                {
                    H_WS.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.WoodenStickPlaced();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need some sort of lever");
                }
            }
        }
        else if (hitName == "PadlockSpiderCellar")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_RPK == null || H_RPK.activeSelf == false)
                {
                    ShowNeedText("I need some sort of padlock key");

                    UnityEngine.AudioSource audioSource = GetComponent<UnityEngine.AudioSource>();
                    if (audioSource != null && LockedSafe != null) audioSource.PlayOneShot(LockedSafe);
                }
                else
                {
                    H_RPK.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.UseRustyPadlock();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource audioSource = GetComponent<UnityEngine.AudioSource>();
                    if (audioSource != null && UsedKey != null) audioSource.PlayOneShot(UsedKey);
                }
            }
        }
        else if (hitName == "PlaceWinchHandleColl")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_WH != null && H_WH.activeSelf == true)
                {
                    H_WH.SetActive(false);

                    if (Drop1 != null) Drop1.SetActive(false);
                    // Removing the spot's BoxCollider makes the ray stop finding
                    // "PlaceWinchHandleColl", so the handle can be placed only once.
                    BoxCollider spotCollider = hit.collider.GetComponent<BoxCollider>();
                    if (spotCollider != null) Destroy(spotCollider);
                    if (HP != null && HP.WinchHandleThere != null) HP.WinchHandleThere.SetActive(true);
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need a winch handle");
                }
            }
        }
        else if (hitName == "Cable")
        {
            if (HP != null && HP.CutWire1 == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;

                    // Either the H_CP or the H_CC model is accepted. The tool stays active, so it
                    // is still held after the cut.
                    if ((H_CP != null && H_CP.activeSelf == true) || (H_CC != null && H_CC.activeSelf == true))
                    {
                        {
                            HP.CuttingWire1();
                            StopSetOfTexts();
                            if (Ring != null) Ring.SetActive(false);
                        }
                    }
                    else
                    {
                        ShowNeedText("I need cutting pliers");
                    }
                }
            }
        }
        else if (hitName == "Cable2")
        {
            if (HP != null && HP.CutWire2 == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;

                    if ((H_CP != null && H_CP.activeSelf == true) || (H_CC != null && H_CC.activeSelf == true))
                    {
                        HP.CuttingWire2();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);
                    }
                    else
                    {
                        ShowNeedText("I need cutting pliers");
                    }
                }
            }
        }
        else if (hitName == "CableFan")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if ((H_CP != null && H_CP.activeSelf == true) || (H_CC != null && H_CC.activeSelf == true))
                {
                    if (HP != null) HP.CutAtticWires();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need cutting pliers");
                }
            }
        }
        else if (hitName == "WeaponLockerDoor" && (HP == null || HP.UsedWPKey == false))
        {
            UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
            if (source == null || source.isPlaying == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;

                    if (H_WK == null || H_WK.activeSelf == false)
                    {
                        if (source != null && LockedSafe != null) source.PlayOneShot(LockedSafe);
                        ShowNeedText("I need a weapon key");
                    }
                    else
                    {
                        if (HP != null) HP.UseWPKey();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);

                        if (source != null && UsedKey != null) source.PlayOneShot(UsedKey);
                    }
                }
            }
        }
        else if (hitName == "BookPlace")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_BO != null && H_BO.activeSelf == true)
                {
                    H_BO.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.PutBook();
                    // The rename stops this branch from ever matching the spot again.
                    hit.collider.gameObject.name = "InteractedAlready!";
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("Maybe I can put some sort of book here");
                }
            }
        }
        else if (hitName == "MeatPlate" && MeatPlaced == false)
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_MEAT != null && H_MEAT.activeSelf == true)
                {
                    // The other component is notified before the meat model is hidden, and
                    // MeatPlaced then stops this branch from matching again.
                    if (AS != null) AS.MeatIsThere();
                    H_MEAT.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);

                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    MeatPlaced = true;
                }
                else
                {
                    ShowNeedText("An empty plate");
                }
            }
        }
        else if (hitName == "BatteryLockFrontDoor")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_BA != null && H_BA.activeSelf == true)
                {
                    H_BA.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.UseBattery();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    // HP is told about the failed attempt as well as the message being shown.
                    if (HP != null) HP.NoBattery();
                    ShowNeedText("I need a battery");
                }
            }
        }
        else if (hitName == "HangLock")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_PK != null && H_PK.activeSelf == true)
                {
                    // The padlock key stays held here, and no key sound plays; the garage lock
                    // below plays UsedKey on success.
                    if (HP != null) HP.UsePadlockKey();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && LockedSafe != null) source.PlayOneShot(LockedSafe);
                    ShowNeedText("I need a padlock key");
                }
            }
        }
        else if (hitName == "HangLockGarage")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_PK != null && H_PK.activeSelf == true)
                {
                    if (HP != null) HP.UsePadlockKey2();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && UsedKey != null) source.PlayOneShot(UsedKey);
                }
                else
                {
                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && LockedSafe != null) source.PlayOneShot(LockedSafe);
                    ShowNeedText("I need a padlock key");
                }
            }
        }
        else if (hitName == "GarageportOpen")
        {
            if (HP != null && HP.openedPort == false)
            {
                // This door's sound and busy check use the hit object's own AudioSource, not this
                // object's. The locked sound on a failed try blocks the next try until it ends.
                UnityEngine.AudioSource source = hit.collider.GetComponent<UnityEngine.AudioSource>();
                if (source == null || source.isPlaying == false)
                {
                    TurnOffItemTexts();
                    if (Ring != null) Ring.SetActive(true);
                    if (buttonClicked == true)
                    {
                        buttonClicked = false;

                        if (HP.usedPadlockForPort == true)
                        {
                            HP.OpenPort();
                            StopSetOfTexts();
                            if (Ring != null) Ring.SetActive(false);
                        }
                        else
                        {
                            if (source != null) source.Play();
                            ShowNeedText("It's locked");
                        }
                    }
                }
            }
        }
        else if (hitName == "ElectricCoilDoor")
        {
            if (HP != null && HP.usedElecKey == false)
            {
                UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                if (source == null || source.isPlaying == false)
                {
                    TurnOffItemTexts();
                    if (Ring != null) Ring.SetActive(true);
                    if (buttonClicked == true)
                    {
                        buttonClicked = false;

                        if (H_EK != null && H_EK.activeSelf == true)
                        {
                            HP.UseElecKey();
                            StopSetOfTexts();
                            if (Ring != null) Ring.SetActive(false);

                            if (source != null && UsedKey != null) source.PlayOneShot(UsedKey);
                        }
                        else
                        {
                            if (source != null && LockedSafe != null) source.PlayOneShot(LockedSafe);
                            ShowNeedText("I need a cabinet key");
                        }
                    }
                }
            }
        }
        else if (hitName == "RechargingBulb")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_BATON != null && H_BATON.activeSelf == true)
                {
                    // Each bulb costs one baton charge and adds one to HP.RechargedSites; the
                    // robot button further down needs exactly 4. With 2 charges per visit to the
                    // coil, four bulbs take two visits. The rename stops a charged bulb from
                    // matching again.
                    if (ChargePoints > 0)
                    {
                        ChargePoints--;
                        if (HP != null) HP.RechargedSites++;

                        ChargeBulb bulb = hit.collider.GetComponent<ChargeBulb>();
                        if (bulb != null) bulb.ZapIT();
                        hit.collider.gameObject.name = "ChargedBulbYes";
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);
                    }
                    else
                    {
                        ShowNeedText("I need to recharge the baton");
                    }
                }
                else
                {
                    ShowNeedText("I need something electric");
                }
            }
        }
        else if (hitName == "ColliderChargeBaton")
        {
            // The coil reacts only after HP.usedElecKey is true. The baton has priority: below 2
            // charges it refills to 2 (1 becomes 2), and at 2 it only shows a message. Holding the
            // crossbow or H_TD instead sets DartHasEnergy, loaded or not.
            if (HP != null && HP.usedElecKey == true)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;

                    if (H_BATON != null && H_BATON.activeSelf == true)
                    {
                        if (ChargePoints < 2)
                        {
                            ChargePoints = 2;
                            if (ElectricEffectBaton != null) ElectricEffectBaton.Play();
                            UnityEngine.AudioSource audioSource = GetComponent<UnityEngine.AudioSource>();
                            // Play starts the clip assigned to this shared AudioSource, not one of
                            // the clip fields.
                            if (audioSource != null) audioSource.Play();

                            StopSetOfTexts();
                            if (Ring != null) Ring.SetActive(false);
                        }
                        else
                        {
                            ShowNeedText("It's recharged");
                        }
                    }
                    else if ((H_CR != null && H_CR.activeSelf == true) || (H_TD != null && H_TD.activeSelf == true))
                    {
                        DartHasEnergy = true;
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);
                    }
                    else
                    {
                        ShowNeedText("An electric coil");
                    }
                }
            }
        }
        else if (hitName == "GrandpaHitBody")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                // The zap needs the baton held and at least one charge. It spends a charge, spawns
                // the electric effect at the hit point and calls EnemyControl.GrandpaDeathSBed.
                if (H_BATON != null && H_BATON.activeSelf == true && ChargePoints > 0)
                {
                    ChargePoints--;
                    if (ParticleEffectElectricSpawn != null)
                    {
                        Instantiate(ParticleEffectElectricSpawn,
                            hit.point,
                            hit.collider.transform.rotation);
                    }

                    if (EnemyControl != null) EnemyControl.GrandpaDeathSBed();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I could electrocute him");
                }
            }
        }
        else if (hitName == "BakluckaLocked")
        {
            UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
            if (source == null || source.isPlaying == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;

                    if (H_CK != null && H_CK.activeSelf == true)
                    {
                        if (HP != null) HP.OpenTrunkCarKey();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);

                        if (source != null && UsedKey != null) source.PlayOneShot(UsedKey);
                    }
                    else
                    {
                        if (source != null && LockedTrunk != null) source.PlayOneShot(LockedTrunk);
                        ShowNeedText("I need a car key");
                    }
                }
            }
        }
        else if (hitName == "CutAreaTriggerText" && (HP == null || HP.PlacedMelon == false))
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_ME != null && H_ME.activeSelf == true)
                {
                    H_ME.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.PlaceMelon();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("This is a dangerous cutting tool");
                }
            }
        }
        else if (hitName == "_Highlight-Plank")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_PL != null && H_PL.activeSelf == true)
                {
                    H_PL.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.PlacePlank();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("Maybe I can use a plank");
                }
            }
        }
        else if (hitName == "SpecialKeyLock")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_SPK != null && H_SPK.activeSelf == true)
                {
                    H_SPK.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.UseSpecialKey();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need a special key");
                }
            }
        }
        else if (hitName == "CarBatteryCollider")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_CB != null && H_CB.activeSelf == true)
                {
                    H_CB.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.CarBatteryPlace();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need a car battery");
                }
            }
        }
        else if (hitName == "EnginePartCollider")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_EP != null && H_EP.activeSelf == true)
                {
                    H_EP.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.EnginePlace();
                    // Disabling the collider hides the spot from the ray, so a second engine part
                    // cannot be placed.
                    hit.collider.enabled = false;
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need an engine part");
                }
            }
        }
        else if (hitName == "SparkplugCable")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_SP != null && H_SP.activeSelf == true)
                {
                    H_SP.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.UseSparkplug();
                    // The cable object is destroyed at the end of the frame, so it cannot be used
                    // again.
                    Destroy(hit.collider.gameObject);
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need a spark plug");
                }
            }
        }
        else if (hitName == "PlaceStabilizerFuseCollider")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_FUSE != null && H_FUSE.activeSelf == true)
                {
                    H_FUSE.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null) HP.PlaceFusePanel();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need a fuse");
                }
            }
        }
        else if (hitName == "EngineScrewPoint")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_WR != null && H_WR.activeSelf == true)
                {
                    // Each screw point adds one to HP.SkruvEngine and is then destroyed. The
                    // wrench stays held for the remaining screws.
                    if (HP != null) HP.SkruvEngine++;

                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    Destroy(hit.collider.gameObject);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && Screw != null) source.PlayOneShot(Screw);
                }
                else
                {
                    ShowNeedText("I need a wrench");
                }
            }
        }
        else if (hitName == "CollPlaceData")
        {
            if (HP != null && HP.PlacedUSB == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;

                    if (H_DATA != null && H_DATA.activeSelf == true)
                    {
                        H_DATA.SetActive(false);
                        if (Drop1 != null) Drop1.SetActive(false);
                        HP.PlaceUSB();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);

                        UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                        if (source != null && UsedKey != null) source.PlayOneShot(UsedKey);
                    }
                    else
                    {
                        ShowNeedText("I need some sort of data container");
                    }
                }
            }
        }
        else if (hitName == "PictureOfGranny")
        {
            // The picture reacts only while HP.Days exists and its ExtraDay is false. Pieces are
            // checked in the order PP1 to PP4 and only the first held one is placed per press.
            if (HP != null && HP.Days != null && HP.Days.ExtraDay == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;

                    if (H_PP1 != null && H_PP1.activeSelf == true)
                    {
                        H_PP1.SetActive(false);
                        if (Drop1 != null) Drop1.SetActive(false);
                        HP.PlaceP1();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);
                    }
                    else if (H_PP2 != null && H_PP2.activeSelf == true)
                    {
                        H_PP2.SetActive(false);
                        if (Drop1 != null) Drop1.SetActive(false);
                        HP.PlaceP2();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);
                    }
                    else if (H_PP3 != null && H_PP3.activeSelf == true)
                    {
                        H_PP3.SetActive(false);
                        if (Drop1 != null) Drop1.SetActive(false);
                        HP.PlaceP3();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);
                    }
                    else if (H_PP4 != null && H_PP4.activeSelf == true)
                    {
                        H_PP4.SetActive(false);
                        if (Drop1 != null) Drop1.SetActive(false);
                        HP.PlaceP4();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);
                    }
                    else
                    {
                        ShowNeedText("There are missing painting pieces");
                    }
                }
            }
        }
        else if (hitName == "ButtonRoboSparking")
        {
            if (HP != null && HP.IsRecharging == false)
            {
                UnityEngine.AudioSource buttonAudio = hit.collider.GetComponent<UnityEngine.AudioSource>();
                // The button's own AudioSource blocks repeat presses while it plays.
                if (buttonAudio == null || buttonAudio.isPlaying == false)
                {
                    TurnOffItemTexts();
                    if (Ring != null) Ring.SetActive(true);
                    if (buttonClicked == true)
                    {
                        buttonClicked = false;

                        Animation buttonAnim = hit.collider.GetComponent<Animation>();
                        // The press animation and sound run on every accepted press, even when the
                        // robot cannot charge.
                        if (buttonAnim != null) buttonAnim.Play("PressButton");
                        if (buttonAudio != null) buttonAudio.Play();

                        // Recharging starts only with the USB placed, exactly 4 recharged sites
                        // and HP.fuseInPlace true. With a missing fuse the player gets a message;
                        // with the other conditions unmet, nothing more happens.
                        if (HP != null && HP.PlacedUSB == true && HP.RechargedSites == 4f)
                        {
                            if (HP.fuseInPlace == false)
                            {
                                ShowNeedText("Something is wrong. The Robot won't charge");
                            }
                            else
                            {
                                HP.StartRecharging();
                                StopSetOfTexts();
                                if (Ring != null) Ring.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
        else if (hitName == "LockedLucka")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;
                ShowNeedText("Maybe I can put some weight on the weight plate");
            }
        }
        else if (hitName == "ColliderCogwheelPlacement")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                // One cogwheel is placed per press, CW1 before CW2. The HP object for that slot is
                // activated and the key sound plays.
                if (H_CW1 != null && H_CW1.activeSelf == true)
                {
                    H_CW1.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null && HP.Cogwheel1 != null) HP.Cogwheel1.SetActive(true);
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && UsedKey != null) source.PlayOneShot(UsedKey);
                }
                else if (H_CW2 != null && H_CW2.activeSelf == true)
                {
                    H_CW2.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null && HP.Cogwheel2 != null) HP.Cogwheel2.SetActive(true);
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && UsedKey != null) source.PlayOneShot(UsedKey);
                }
                else
                {
                    ShowNeedText("There are missing cogwheels");
                }
            }
        }
        else if (hitName == "ColliderShotgunPieces")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                // Shotgun pieces go in one per press, in the order PS1, PS2, PS3, each turning on
                // the matching HP part.
                if (H_PS1 != null && H_PS1.activeSelf == true)
                {
                    H_PS1.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null && HP.P1 != null) HP.P1.SetActive(true);
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else if (H_PS2 != null && H_PS2.activeSelf == true)
                {
                    H_PS2.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null && HP.P2 != null) HP.P2.SetActive(true);
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else if (H_PS3 != null && H_PS3.activeSelf == true)
                {
                    H_PS3.SetActive(false);
                    if (Drop1 != null) Drop1.SetActive(false);
                    if (HP != null && HP.P3 != null) HP.P3.SetActive(true);
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("There are missing shotgun parts");
                }
            }
        }
        else if (hitName == "PlayHousePadlock")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_PLAYK != null && H_PLAYK.activeSelf == true)
                {
                    // The key is not deactivated, so it stays held after the padlock is opened.
                    if (HP != null) HP.UsePlayhouse();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need a playhouse key");
                }
            }
        }
        else if (hitName == "DigitalPadlock")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_CO != null && H_CO.activeSelf == true)
                {
                    if (HP != null) HP.UseCode();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && CodeVerify != null) source.PlayOneShot(CodeVerify);
                }
                else
                {
                    ShowNeedText("I need a padlock code");
                }
            }
        }
        else if (hitName == "SwitchExtreme")
        {
            // No item is needed. The switch reacts only while HP.OpenedExLock is false, and its
            // own animation plays after the HP call.
            if (HP != null && HP.OpenedExLock == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;
                    HP.ExtremeUnlock();

                    Animation AH = hit.collider.GetComponent<Animation>();
                    if (AH != null) AH.Play("Spak");
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && DragSwitch != null) source.PlayOneShot(DragSwitch);
                }
            }
        }
        else if (hitName == "MomPlaceSwitch")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;
                // Renaming first stops this branch from matching the switch again.
                hit.collider.gameObject.name = "InteractedAlready!";

                if (HP != null) HP.PullBookshelf();
                StopSetOfTexts();
                if (Ring != null) Ring.SetActive(false);
            }
        }
        else if (hitName == "PlankFrontDoor")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_HA != null && H_HA.activeSelf == true)
                {
                    if (HP != null) HP.HitPlankDoor();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need a hammer");
                }
            }
        }
        else if (hitName == "PlankaOH")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_HA != null && H_HA.activeSelf == true)
                {
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                    PlankFall PF = hit.collider.GetComponent<PlankFall>();
                    if (PF != null) PF.BreakPlank();
                }
                else
                {
                    ShowNeedText("I need a hammer");
                }
            }
        }
        else if (hitName == "CameraBase")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_HA != null && H_HA.activeSelf == true)
                {
                    CameraSmack CS = hit.collider.GetComponent<CameraSmack>();
                    if (CS != null) CS.SmackCam();

                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
                else
                {
                    ShowNeedText("I need to break this camera");
                }
            }
        }
        else if (hitName == "PlankAttic")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_HA != null && H_HA.activeSelf == true)
                {
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                    PlankFall PF = hit.collider.GetComponent<PlankFall>();
                    if (PF != null) PF.BreakPlank();
                }
                else
                {
                    ShowNeedText("I need a hammer");
                }
            }
        }
        else if (hitName == "ExitDoorCollEscape")
        {
            UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
            if (source == null || source.isPlaying == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;

                    // Three outcomes: without the master key, a failed attempt; with it while
                    // HP.IsDoorFree is true, the key is used up and EscapeDoor runs; with it
                    // otherwise, the key is kept and the player is told they can't escape yet.
                    if (H_MK == null || H_MK.activeSelf == false)
                    {
                        if (source != null && AttemptOpenDoor != null) source.PlayOneShot(AttemptOpenDoor);
                        ShowNeedText("I need a master key");
                    }
                    else if (HP != null && HP.IsDoorFree == true)
                    {
                        H_MK.SetActive(false);
                        if (Drop1 != null) Drop1.SetActive(false);
                        if (HP != null) HP.MasterKeyUsed();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);

                        if (source != null && UnlockDoor != null) source.PlayOneShot(UnlockDoor);
                        if (Escapes != null) Escapes.EscapeDoor();
                    }
                    else
                    {
                        if (source != null && AttemptOpenDoor != null) source.PlayOneShot(AttemptOpenDoor);
                        ShowNeedText("I can't escape yet");
                    }
                }
            }
        }
        else if (hitName == "CollEnterBody")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                // No item is needed; escaping through the robot body only depends on
                // HP.RechargedRobot.
                if (HP != null && HP.RechargedRobot == true)
                {
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                    if (Escapes != null) Escapes.EscapeRobo();
                }
                else
                {
                    ShowNeedText("Something is wrong. The Robot won't charge");
                }
            }
        }
        else if (hitName == "ChainCutCollider")
        {
            // The chains can be cut only while HP.UsedChainCutter is false and the HP.IronDoors
            // animation is not playing.
            if (HP != null && HP.UsedChainCutter == false && HP.IronDoors != null && HP.IronDoors.isPlaying == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;

                    if (H_CC != null && H_CC.activeSelf == true)
                    {
                        HP.CutChains();
                        StopSetOfTexts();
                        if (Ring != null) Ring.SetActive(false);
                    }
                    else
                    {
                        ShowNeedText("I need a chain cutter");
                    }
                }
            }
        }
        else if (hitName == "SafeDoor")
        {
            if (HP != null && HP.UsedSafeKey == false)
            {
                UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                if (source == null || source.isPlaying == false)
                {
                    TurnOffItemTexts();
                    if (Ring != null) Ring.SetActive(true);
                    if (buttonClicked == true)
                    {
                        buttonClicked = false;

                        if (H_SK != null && H_SK.activeSelf == true)
                        {
                            HP.OpenSafe();
                            StopSetOfTexts();
                            if (Ring != null) Ring.SetActive(false);

                            if (source != null && UsedKey != null) source.PlayOneShot(UsedKey);
                        }
                        else
                        {
                            if (source != null && LockedSafe != null) source.PlayOneShot(LockedSafe);
                            ShowNeedText("I need a safe key");
                        }
                    }
                }
            }
        }
        else if (hitName == "LockActive")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;
                ShowNeedText("I need to find a switch");
            }
        }
        else if (hitName == "1_IronDoor_L" || hitName == "1_IronDoor_R")
        {
            if (HP != null && HP.IronDoors != null && HP.IronDoors.isPlaying == false)
            {
                TurnOffItemTexts();
                if (Ring != null) Ring.SetActive(true);
                if (buttonClicked == true)
                {
                    buttonClicked = false;
                    // No item is needed. The busy check on HP.IronDoors stops a second open from
                    // starting mid-animation.
                    HP.OpenIronDoors();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);
                }
            }
        }
        else if (hitName == "ScrewsSpiderCellar")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_SD != null && H_SD.activeSelf == true)
                {
                    // The rename changes the object's name, not its tag; it only stops the screw
                    // from matching again. Each screw adds one to the HP counter.
                    hit.collider.gameObject.name = "Untagged";
                    if (HP != null) HP.ScrewsPLSpiderCellar++;

                    Animation AE = hit.collider.GetComponent<Animation>();
                    if (AE != null) AE.Play("screwAnim");
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && Screw != null) source.PlayOneShot(Screw);
                }
                else
                {
                    ShowNeedText("I need a screwdriver");
                }
            }
        }
        else if (hitName == "ScrewOldHouse")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_SD != null && H_SD.activeSelf == true)
                {
                    // Both old-house screws add to the same HP.ScrewsOldHouse counter and only
                    // differ in the animation clip they play.
                    hit.collider.gameObject.name = "ScrewedIt";
                    if (HP != null) HP.ScrewsOldHouse += 1f;

                    Animation AE = hit.collider.GetComponent<Animation>();
                    if (AE != null) AE.Play("Screw1Open");
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && Screw != null) source.PlayOneShot(Screw);
                }
                else
                {
                    ShowNeedText("I need a screwdriver");
                }
            }
        }
        else if (hitName == "ScrewOldHouse2")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_SD != null && H_SD.activeSelf == true)
                {
                    hit.collider.gameObject.name = "ScrewedIt";
                    if (HP != null) HP.ScrewsOldHouse += 1f;

                    Animation AE = hit.collider.GetComponent<Animation>();
                    if (AE != null) AE.Play("Screw2Open");
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && Screw != null) source.PlayOneShot(Screw);
                }
                else
                {
                    ShowNeedText("I need a screwdriver");
                }
            }
        }
        else if (hitName == "SkruvSpakBox")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_SD != null && H_SD.activeSelf == true)
                {
                    hit.collider.gameObject.name = "Untagged";
                    if (HP != null) HP.ScrewsSwitchEX++;

                    Animation AE = hit.collider.GetComponent<Animation>();
                    if (AE != null) AE.Play("ELscrew");
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && Screw != null) source.PlayOneShot(Screw);
                }
                else
                {
                    ShowNeedText("I need a screwdriver");
                }
            }
        }
        else if (hitName == "Crossbow" || hitName == "CrossbowGrannyWPActive")
        {
            // Pattern for named pickups: the label shows the item name and Ring is shown. On a
            // press the current item is dropped first, so only one model is held; then the new H_
            // model and Drop1 are shown and the world object is destroyed.
            TurnOffItemTexts();
            if (T_HighlightItem != null)
            {
                T_HighlightItem.SetActive(true);
                TMP_Text TMT = T_HighlightItem.GetComponent<TMP_Text>();
                if (TMT != null) TMT.text = "Crossbow";
            }
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;
                CheckItemDropping();
                TurnOffItemTexts();
                if (H_CR != null) H_CR.SetActive(true);
                if (Drop1 != null) Drop1.SetActive(true);
                if (Ring != null) Ring.SetActive(false);
                Destroy(hit.collider.gameObject);
                UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                if (source != null && PickCross != null) source.PlayOneShot(PickCross);
            }
        }
        else if (hitName == "PepperSprayGrannyWPActive")
        {
            TurnOffItemTexts();
            if (T_HighlightItem != null)
            {
                T_HighlightItem.SetActive(true);
                TMP_Text TMT = T_HighlightItem.GetComponent<TMP_Text>();
                if (TMT != null) TMT.text = "Pepper spray";
            }
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;
                CheckItemDropping();
                TurnOffItemTexts();
                if (H_SPRAY != null) H_SPRAY.SetActive(true);
                if (Drop1 != null) Drop1.SetActive(true);
                if (Ring != null) Ring.SetActive(false);
                Destroy(hit.collider.gameObject);
                UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                if (source != null && PickUpSoft != null) source.PlayOneShot(PickUpSoft);
            }
        }
        else if (hitName == "FreezeTrap")
        {
            TurnOffItemTexts();
            if (T_HighlightItem != null)
            {
                T_HighlightItem.SetActive(true);
                TMP_Text TMT = T_HighlightItem.GetComponent<TMP_Text>();
                if (TMT != null) TMT.text = "Freeze trap";
            }
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;
                CheckItemDropping();
                TurnOffItemTexts();
                if (H_FT != null) H_FT.SetActive(true);
                if (Drop1 != null) Drop1.SetActive(true);
                if (Ring != null) Ring.SetActive(false);
                Destroy(hit.collider.gameObject);
            }
        }
        else if (hitName == "PoisonTrap")
        {
            TurnOffItemTexts();
            if (T_HighlightItem != null)
            {
                T_HighlightItem.SetActive(true);
                TMP_Text TMT = T_HighlightItem.GetComponent<TMP_Text>();
                if (TMT != null) TMT.text = "Poison trap";
            }
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;
                CheckItemDropping();
                TurnOffItemTexts();
                if (H_PTRAP != null) H_PTRAP.SetActive(true);
                if (Drop1 != null) Drop1.SetActive(true);
                if (Ring != null) Ring.SetActive(false);
                Destroy(hit.collider.gameObject);
            }
        }
        else if (hit.collider.gameObject.GetComponent<ItemSeedData>() != null)
        {
            ItemSeedData isd = hit.collider.gameObject.GetComponent<ItemSeedData>();
            TurnOffItemTexts();
            string itemName = isd.itemName;
            if (Inventory != null)
            {
                var def = Inventory.GetItemDefByName(itemName);
                if (def != null && T_HighlightItem != null)
                {
                    T_HighlightItem.SetActive(true);
                    TMP_Text tmp = T_HighlightItem.GetComponent<TMP_Text>();
                    if (tmp != null) tmp.text = def.textHighlighted;
                }
            }
            if (Ring != null) Ring.SetActive(true);

            if (buttonClicked == true)
            {
                buttonClicked = false;
                CheckItemDropping();
                // Inventory does the pickup by name. For "RegShotgun" the H_SG animation and sound
                // also play, chosen by LoadedGun.
                if (Inventory != null) Inventory.PickupItem(itemName);
                if (itemName == "RegShotgun") PickShotgun();
                Destroy(hit.collider.gameObject);
                TurnOffItemTexts();
                if (Drop1 != null) Drop1.SetActive(true);
                if (Ring != null) Ring.SetActive(false);
            }
        }
        else if (hitName == "RegShotgun")
        {
            TurnOffItemTexts();
            if (T_HighlightItem != null)
            {
                T_HighlightItem.SetActive(true);
                TMP_Text TMT = T_HighlightItem.GetComponent<TMP_Text>();
                if (TMT != null) TMT.text = "Shotgun";
            }
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;
                CheckItemDropping();
                TurnOffItemTexts();
                if (H_SG != null) H_SG.SetActive(true);
                if (Drop1 != null) Drop1.SetActive(true);
                PickShotgun();
                if (Ring != null) Ring.SetActive(false);
                Destroy(hit.collider.gameObject);
            }
        }
        else if (hitName == "ShotgunParentG" || hitTag == "Shotgun2")
        {
            TurnOffItemTexts();
            if (T_HighlightItem != null)
            {
                T_HighlightItem.SetActive(true);
                TMP_Text TMT = T_HighlightItem.GetComponent<TMP_Text>();
                if (TMT != null) TMT.text = "Double barrel shotgun";
            }
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                // PickShooty runs before CheckItemDropping, so the pickup animation starts from
                // the kept AmmoAmount before anything else changes.
                PickShooty();
                CheckItemDropping();

                // Objects named "ShotgunParentG" or "ShotgunBed" are only deactivated; other
                // "Shotgun2"-tagged objects are destroyed.
                if (hitName == "ShotgunParentG" || hitName == "ShotgunBed")
                {
                    hit.collider.gameObject.SetActive(false);
                }
                else
                {
                    Destroy(hit.collider.gameObject);
                }

                if (EnemyControl != null && EnemyControl.ShotgunGrandpa != null) EnemyControl.ShotgunGrandpa.SetActive(false);
                TurnOffItemTexts();
                if (H_DSH != null) H_DSH.SetActive(true);
                if (Drop1 != null) Drop1.SetActive(true);
                if (Ring != null) Ring.SetActive(false);
                if (WC != null) WC.RevSH2();
            }
        }
        else if (hitName == "ammo" || hitTag == "ammo")
        {
            TurnOffItemTexts();
            if (T_HighlightItem != null)
            {
                T_HighlightItem.SetActive(true);
                TMP_Text TMT = T_HighlightItem.GetComponent<TMP_Text>();
                if (TMT != null) TMT.text = "Shotgun ammo";
            }
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                // H_SG is checked before H_DSH. The ammo pickup is destroyed only when a round is
                // actually loaded.
                if (H_SG != null && H_SG.activeSelf == true)
                {
                    if (LoadedGun == false)
                    {
                        LoadedGun = true;

                        UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                        if (source != null && ReloadGun != null) source.PlayOneShot(ReloadGun);
                        Animation AN = H_SG.GetComponentInChildren<Animation>();
                        if (AN != null) AN.Play("Load");
                        Destroy(hit.collider.gameObject);
                    }
                    else
                    {
                        ShowNeedText("It's already loaded");
                    }
                }
                else if (H_DSH != null && H_DSH.activeSelf == true)
                {
                    // The double-barrel always fills to 2: from 0 it plays "Load_0", from 1 it
                    // plays "Reload", and at 2 the ammo is left in place.
                    if (AmmoAmount == 0f)
                    {
                        AmmoAmount = 2f;

                        UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                        if (source != null && ReloadGun != null) source.PlayOneShot(ReloadGun);
                        Animation AN = H_DSH.GetComponent<Animation>();
                        if (AN != null) AN.Play("Load_0");
                        Destroy(hit.collider.gameObject);
                    }
                    else if (AmmoAmount == 1f)
                    {
                        AmmoAmount = 2f;

                        UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                        if (source != null && ReloadGun != null) source.PlayOneShot(ReloadGun);
                        Animation AN = H_DSH.GetComponent<Animation>();
                        if (AN != null) AN.Play("Reload");
                        Destroy(hit.collider.gameObject);
                    }
                    else
                    {
                        ShowNeedText("It's already loaded");
                    }
                }
                else
                {
                    ShowNeedText("I need a shotgun");
                }
            }
        }
        else if (hitTag == "arrow")
        {
            TurnOffItemTexts();
            if (T_HighlightItem != null)
            {
                T_HighlightItem.SetActive(true);
                TMP_Text TMT = T_HighlightItem.GetComponent<TMP_Text>();
                if (TMT != null) TMT.text = "Tranquilizer dart";
            }
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                // A dart loads only into a held, unloaded crossbow. Loading sets IsCharged, which
                // swaps the crossbow model and shows H_TD on the next frame.
                if (H_CR != null && H_CR.activeSelf == true)
                {
                    if (IsCharged == false)
                    {
                        IsCharged = true;

                        UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                        if (source != null && LoadCross != null) source.PlayOneShot(LoadCross);
                        Destroy(hit.collider.gameObject);
                    }
                    else
                    {
                        ShowNeedText("It's already loaded");
                    }
                }
                else
                {
                    ShowNeedText("I need a crossbow");
                }
            }
        }
        else if (hitName == "WinchHandleRotating")
        {
            // Uses the held key, not buttonClicked: HP.RotatingWinch follows MainInteract each
            // frame. A miss or any other object in view sets it back to false. Once HP.IsUpFully
            // is true the branch does nothing.
            if (HP != null && HP.IsUpFully == false)
            {
                TurnOffItemTexts();
                if (RotateWinchButton != null) RotateWinchButton.SetActive(true);
                if (HP != null) HP.RotatingWinch = Input.GetKey(MainInteract);
            }
        }
        else if (hitName == "FuelTankCollider")
        {
            if (HP != null && HP.TankFuelled == false)
            {
                TurnOffItemTexts();
                // Just looking at the tank opens it once, with or without the gas can; OpenedTank
                // stops the animation from playing again.
                if (HP.OpenedTank == false)
                {
                    if (HP.FuelTank != null) HP.FuelTank.Play("tanklockOpen");
                    HP.OpenedTank = true;
                }

                if (H_GAS != null && H_GAS.activeSelf == true)
                {
                    if (FuelTankButton != null) FuelTankButton.SetActive(true);
                    if (Ring != null) Ring.SetActive(false);
                    // While the gas can is held, filling follows the held MainInteract key frame
                    // by frame, and Ring is replaced by FuelTankButton.
                    HP.FillingTank = Input.GetKey(MainInteract);
                }
                else
                {
                    if (Input.GetKeyDown(MainInteract)) ShowNeedText("I need a gasoline can");
                    if (Ring != null) Ring.SetActive(true);
                    if (FuelTankButton != null) FuelTankButton.SetActive(false);
                    HP.FillingTank = false;
                }
            }
        }
        else if (hitName == "BirdPlate")
        {
            TurnOffItemTexts();
            if (Ring != null) Ring.SetActive(true);
            if (buttonClicked == true)
            {
                buttonClicked = false;

                if (H_BS != null && H_BS.activeSelf == true)
                {
                    if (CM != null) CM.FillPlate();
                    StopSetOfTexts();
                    if (Ring != null) Ring.SetActive(false);

                    UnityEngine.AudioSource source = GetComponent<UnityEngine.AudioSource>();
                    if (source != null && FillSeedy != null) source.PlayOneShot(FillSeedy);
                }
                else
                {
                    ShowNeedText("An empty bowl");
                }
            }
        }
        else
        {
            TurnOffItemTexts();
            buttonClicked = false;
            if (FuelTankButton != null) FuelTankButton.SetActive(false);
            if (Ring != null) Ring.SetActive(false);
            if (HP != null) { HP.FillingTank = false; HP.RotatingWinch = false; }
            if (RotateWinchButton != null) RotateWinchButton.SetActive(false);
        }

        // A one-time hint for holding H_ME, shown at most once per component and only while the
        // stored counter is not 4. Each showing adds 1 and saves: an unset key reads 0, so the
        // hint shows in four separate runs, 0 to 4, then stops.
        if (H_ME != null && H_ME.activeSelf == true && PlayerPrefs.GetFloat("Melon_PickUpsCount") != 4f && TookMelon == false)
        {
            TookMelon = true;
            ShowNeedText("There's something inside this watermelon");

            PlayerPrefs.SetFloat("Melon_PickUpsCount", PlayerPrefs.GetFloat("Melon_PickUpsCount") + 1);
            PlayerPrefs.Save();
        }

        if ((H_PP1 != null && H_PP1.activeSelf == true) || (H_PP2 != null && H_PP2.activeSelf == true) || (H_PP3 != null && H_PP3.activeSelf == true) || (H_PP4 != null && H_PP4.activeSelf == true))
        {
            // Same scheme for the picture pieces: any held piece shows the hint once per
            // component, and the stored counter stops it once it reaches 3.
            if (PlayerPrefs.GetFloat("Pics_PickUpsCount") != 3f && PiecePickedUp == false)
            {
                PiecePickedUp = true;
                ShowNeedText("Looks like a piece of a puzzle. Maybe I can place it somewhere");

                PlayerPrefs.SetFloat("Pics_PickUpsCount", PlayerPrefs.GetFloat("Pics_PickUpsCount") + 1);
                PlayerPrefs.Save();
            }
        }

        // Same scheme for H_BO, stopped once the stored counter reaches 5. All three hints only
        // run on frames that reached the look chain, not after the early returns above.
        if (H_BO != null && H_BO.activeSelf == true && PlayerPrefs.GetFloat("Book_PickUpsCount") != 5f && BookPickedUp == false)
        {
            BookPickedUp = true;
            ShowNeedText("This is no ordinary book. It must have a use");

            PlayerPrefs.SetFloat("Book_PickUpsCount", PlayerPrefs.GetFloat("Book_PickUpsCount") + 1);
            PlayerPrefs.Save();
        }
    }
    #endregion
}
