/*
 * Ends a run through one of four escape routes (door, car, cellar pipe, robot) by freezing the
 * player, silencing the chasing enemies and music, hiding gameplay UI, and then playing a timed
 * ending before loading another scene. Each public Escape method runs the same core steps in the
 * same order: shut down input and UI (which also pays out coins), fade the Black image, start one
 * or two ending coroutines, write achievement flags to PlayerPrefs, and tidy up leftover spawned
 * objects and the timer. Routes that show the grandparents enable them again with their AI, vision
 * and navigation switched off, so they act as posed actors. All progress (coins, achievements) is
 * read from and written to PlayerPrefs using the difficulty, enemy selection and the Diff value as
 * inputs.
 */
using System.Collections;
using com.ootii.Actors.BoneControllers;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Escapes : MonoBehaviour
{
    /// <summary>
    /// Moved to PosSpawn at Start when both references are set.
    /// </summary>
    public GameObject RobotParent;
    public Transform PosSpawn;
    public GameObject ChestDoor;
    public GameObject MobileFPS;
    public PickRay Ray;
    public Image Black;
    public GameObject SpaceT;
    public GameObject HandHold;
    public GameObject MasterK;
    public GameObject UIElem;
    public GameObject Texts;
    public BGManager BG;
    public GameObject GrannyS;
    public GameObject GrandpaS;
    public GameObject SpiderCellarMusic;
    public GameObject MomSpider;
    public Animation MomAnim;
    public BoneController BoneControllerMom;
    /// <summary>
    /// Look-at target given to the mother spider's bone controller in the cellar ending.
    /// </summary>
    public Transform PlayerTarget;
    public GameObject GrannyInCave;
    public Transform MomNewPos;
    public Animation CellarCam;
    public GameObject TheEndT;
    public ScreenEffects ScreenEffects;
    public GameObject SoundAttic;
    public Animation RoboAnim;
    public EnemyController EC;
    public GameObject Granny;
    public GameObject Grandpa;
    public Transform PosGrannyEnd;
    public Transform PosGrandpaEnd;
    public Transform PosGrannyEndSC;
    public Transform PosGrannyEndCar;
    public Transform PosGrandpaEndCar;
    public Transform CarGrannyParentTransform;
    public Transform CarGrandpaParentTransform;
    public GameObject Cane;
    public GameObject Shotgun;
    public GameObject CamGranny;
    public GameObject CamNoGranny;
    public GameObject CamPlayerCar;
    public Paused PauseLogic;
    public GameObject GrandpaCarCutsceneRun;
    /// <summary>
    /// Read only in RecordAchievements, where a false value grants the no-death achievements on
    /// difficulties 2 and 4; this class never sets it.
    /// </summary>
    public bool DiedOnce;
    /// <summary>
    /// A false value grants the no-weapon achievements on difficulties 3 and 4; this class never
    /// writes it.
    /// </summary>
    public bool UsedWPOnce;
    /// <summary>
    /// A false value grants the unseen achievements on difficulties 3 and 4; this class never
    /// writes it.
    /// </summary>
    public bool SeenOnce;
    public GameObject BloodScreens;
    public Transform MomBodyRSpider;
    public GameObject UINew;
    /// <summary>
    /// Moved under UINew once an escape finishes, so the timer stays visible after UIElem is
    /// hidden.
    /// </summary>
    public GameObject TimerUISwitch;
    public PlayerStatus PS;
    public HPA HPA;
    /// <summary>
    /// Turned on at the end of the car, cellar and robot escapes when the "Teddied" preference is
    /// 1.
    /// </summary>
    public GameObject TeddyRoboPipe;

    // Start is called before the first frame update
    void Start()
    {
        // Both references must be set; a missing spawn point leaves the robot at its scene
        // position.
        if (RobotParent && PosSpawn)
        {
            RobotParent.transform.position = PosSpawn.position;
        }

        if (ChestDoor)
        {
            ChestDoor.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the blood overlay and destroys spawned leftovers found by clone name. GameObject.Find
    /// returns only the first active match, so one copy of each name is removed per call.
    /// </summary>
    public void ElimBody()
    {
        if (BloodScreens)
        {
            BloodScreens.SetActive(false);
        }

        GameObject FreezeGSpawn = GameObject.Find("GrannyFreezeDoll(Clone)");
        if (FreezeGSpawn)
        {
            Destroy(FreezeGSpawn);
        }

        GameObject FreezeGpaSpawn = GameObject.Find("GrandpaFreezeDoll(Clone)");
        if (FreezeGpaSpawn)
        {
            Destroy(FreezeGpaSpawn);
        }

        GameObject shotGunSpawn = GameObject.Find("Shotgun(Clone)");
        if (shotGunSpawn)
        {
            Destroy(shotGunSpawn);
        }

        GameObject GRagSpawn = GameObject.Find("GrannyRagdoll(Clone)");
        if (GRagSpawn)
        {
            Destroy(GRagSpawn);
        }

        GameObject GrandpaRagSpawn = GameObject.Find("GranpaRagdoll(Clone)");
        if (GrandpaRagSpawn)
        {
            Destroy(GrandpaRagSpawn);
        }
    }

    /// <summary>
    /// Shared shutdown for the door and robot routes; the car and cellar routes repeat these steps
    /// inline with their own additions. Every reference is null-checked, so an unassigned field is
    /// skipped instead of throwing.
    /// </summary>
    private void StopGameplayInputAndUI()
    {
        if (PauseLogic) PauseLogic.enabled = false;
        if (GrannyS) GrannyS.SetActive(false);
        if (GrandpaS) GrandpaS.SetActive(false);
        if (BG)
        {
            // Clearing the hunting flag along with the music objects keeps the background manager
            // from treating the grandparents as still chasing.
            BG.GrannyHunting = false;
            if (BG.HouseMusic)
                BG.HouseMusic.gameObject.SetActive(false);
            if (BG.CellarMusic)
                BG.CellarMusic.gameObject.SetActive(false);
        }

        if (MobileFPS)
        {
            var crouch = MobileFPS.GetComponent<CrouchHolder>();
            if (crouch) crouch.enabled = false;
            var falling = MobileFPS.GetComponent<FallingHolder>();
            if (falling) falling.enabled = false;
            var fps = MobileFPS.GetComponent<MobileFPS>();
            if (fps)
            {
                // Both movement flags are cleared, which blocks movement whichever one the
                // controller checks.
                fps.AbleToMove = false;
                fps.isAllowedToMove = false;
            }
        }

        if (Ray) Ray.enabled = false;
        if (SpaceT) SpaceT.SetActive(false);
        if (HandHold) HandHold.SetActive(false);
        if (MasterK) MasterK.SetActive(false);
        if (UIElem) UIElem.SetActive(false);
        if (Texts) Texts.SetActive(false);
        // Coins are paid out here, so every route that calls this method pays out exactly once.
        EscapeCoinsEarn();
    }

    /// <summary>
    /// Sets achievement flags to 1 based on the stored difficulty (0 to 5), which grandparents were
    /// selected and the run's DiedOnce, SeenOnce and UsedWPOnce flags. Flags are only ever set and
    /// never cleared, so calling it twice is harmless.
    /// </summary>
    private void RecordAchievements(string escapeType)
    {
        // Any nonzero value of this preference blocks every achievement for the run.
        if (PlayerPrefs.GetInt("GlitchesAndShit") != 0)
            return;

        var difficulty = PlayerPrefs.GetInt("Diff");
        var grannySelected = PlayerPrefs.GetInt("Granny") == 1;
        var grandpaChoice = PlayerPrefs.GetInt("Grandpa");
        // Grandpa counts as selected for both choice 1 and choice 2; any other value, including
        // the default 0, means he was not present.
        var grandpaSelected = grandpaChoice == 1 || grandpaChoice == 2;
        var bothSelected = grannySelected && grandpaSelected;
        var anyAntagonistSelected = grannySelected || grandpaSelected;

        // Per-route flags on difficulty 3 need no selected grandparent, unlike most other checks.
        if (difficulty == 3)
        {
            if (escapeType == "Door") PlayerPrefs.SetInt("EX_Door", 1);
            else if (escapeType == "Car") PlayerPrefs.SetInt("EX_Car", 1);
            else if (escapeType == "Pipe") PlayerPrefs.SetInt("EX_Pipe", 1);
            else if (escapeType == "Robo") PlayerPrefs.SetInt("EX_Robo", 1);
        }

        if (difficulty == 0 && anyAntagonistSelected)
        {
            PlayerPrefs.SetInt("EASY_Escape", 1);
            if (escapeType == "Car") PlayerPrefs.SetInt("EASY_Car", 1);
        }

        if (difficulty == 1)
        {
            if (anyAntagonistSelected)
            {
                PlayerPrefs.SetInt("NOR_Escape", 1);
                if (escapeType == "Robo") PlayerPrefs.SetInt("NOR_Robo", 1);
            }

            if (grandpaSelected && !grannySelected) PlayerPrefs.SetInt("NOR_Grandpa", 1);
            if (bothSelected) PlayerPrefs.SetInt("NOR_Both", 1);
        }

        if (difficulty == 2)
        {
            // For example, difficulty 2 with both grandparents, the Robo route and DiedOnce false
            // sets HARD_BothRobo, HARD_Both and later HARD_NoDyingBoth.
            if (escapeType == "Car" && anyAntagonistSelected) PlayerPrefs.SetInt("HARD_Car", 1);
            if (escapeType == "Pipe" && anyAntagonistSelected) PlayerPrefs.SetInt("HARD_Pipe", 1);
            if (bothSelected)
            {
                if (escapeType == "Robo") PlayerPrefs.SetInt("HARD_BothRobo", 1);
                PlayerPrefs.SetInt("HARD_Both", 1);
            }
        }

        if (difficulty == 3)
        {
            if (bothSelected)
            {
                if (escapeType == "Robo") PlayerPrefs.SetInt("EX_BothRobo", 1);
                PlayerPrefs.SetInt("EX_Both", 1);
            }

            if (!SeenOnce) PlayerPrefs.SetInt("Unseen", 1);
            if (!UsedWPOnce) PlayerPrefs.SetInt("NoWP", 1);
        }

        if (difficulty == 4)
        {
            if (!DiedOnce) PlayerPrefs.SetInt("NoDie", 1);

            if (bothSelected) PlayerPrefs.SetInt("IM_Both", 1);
            if (anyAntagonistSelected)
            {
                if (escapeType == "Door") PlayerPrefs.SetInt("IM_Door", 1);
                else if (escapeType == "Car") PlayerPrefs.SetInt("IM_Car", 1);
                else if (escapeType == "Pipe") PlayerPrefs.SetInt("IM_Pipe", 1);
                else if (escapeType == "Robo") PlayerPrefs.SetInt("IM_Robo", 1);
            }

            if (!SeenOnce) PlayerPrefs.SetInt("IM_NoSee", 1);
            if (!UsedWPOnce) PlayerPrefs.SetInt("IM_NoWP", 1);
        }

        // Checked apart from the difficulty 2 block above; the outcome is the same either way,
        // because the flag depends only on these three conditions.
        if (difficulty == 2 && !DiedOnce && bothSelected)
        {
            PlayerPrefs.SetInt("HARD_NoDyingBoth", 1);
        }

        if (difficulty == 5)
        {
            // Only Granny's selection is checked here; a run with only Grandpa sets no HOL_Esc.
            if (grannySelected) PlayerPrefs.SetInt("HOL_Esc", 1);
            if (escapeType == "Robo" && anyAntagonistSelected) PlayerPrefs.SetInt("HOL_Robo", 1);
            if (bothSelected)
            {
                PlayerPrefs.SetInt("HOL_Both", 1);
            }
        }

        // Checked whatever the difficulty is, so the HPA flag alone decides this achievement.
        if (HPA != null && HPA.SetHolRoutesUp)
        {
            PlayerPrefs.SetInt("HOL_AllRoutesExtrasBoth", 1);
        }
    }

    /// <summary>
    /// Last step of the door, cellar and robot routes. It clears leftovers, moves the timer display
    /// under the new UI parent and marks the player's timer as stopped.
    /// </summary>
    private void FinalizeEscape()
    {
        ElimBody();
        if (TimerUISwitch && UINew)
        {
            TimerUISwitch.transform.parent = UINew.transform;
        }

        if (PS) PS.TimerStopped = true;
    }

    /// <summary>
    /// The coroutine is started before the achievements and cleanup run. Those later calls still
    /// happen in this same frame, because the coroutine pauses at its first wait.
    /// </summary>
    public void EscapeDoor()
    {
        StopGameplayInputAndUI();
        // A 0.1 second fade to full black hides the scene while WaitDoor counts down to EndScene.
        if (Black) Black.CrossFadeAlpha(1f, 0.1f, false);
        StartCoroutine(WaitDoor());
        RecordAchievements("Door");
        FinalizeEscape();
    }

    /// <summary>
    /// Repeats the shared shutdown inline, adding the chase music and leaving BG.GrannyHunting
    /// untouched. It then poses the selected grandparents inside the car, picks a camera and runs
    /// the ending timeline in WaitCar.
    /// </summary>
    public void EscapeCar()
    {
        if (PauseLogic) PauseLogic.enabled = false;
        if (GrannyS) GrannyS.SetActive(false);
        if (GrandpaS) GrandpaS.SetActive(false);
        if (BG)
        {
            if (BG.ChaseNormal) BG.ChaseNormal.gameObject.SetActive(false);
            if (BG.HouseMusic) BG.HouseMusic.gameObject.SetActive(false);
            if (BG.CellarMusic) BG.CellarMusic.gameObject.SetActive(false);
        }

        if (MobileFPS)
        {
            var crouch = MobileFPS.GetComponent<CrouchHolder>();
            if (crouch) crouch.enabled = false;
            var falling = MobileFPS.GetComponent<FallingHolder>();
            if (falling) falling.enabled = false;
            var fps = MobileFPS.GetComponent<MobileFPS>();
            if (fps)
            {
                fps.AbleToMove = false;
                fps.isAllowedToMove = false;
            }
        }

        if (Ray) Ray.enabled = false;
        if (SpaceT) SpaceT.SetActive(false);
        if (HandHold) HandHold.SetActive(false);
        if (MasterK) MasterK.SetActive(false);
        if (UIElem) UIElem.SetActive(false);
        if (Texts) Texts.SetActive(false);
        EscapeCoinsEarn();

        // The player's car camera is turned off before CamGranny or CamNoGranny is turned on
        // further down.
        if (CamPlayerCar) CamPlayerCar.SetActive(false);

        // Only an exact value of 1 counts as Granny being selected, the same test used in
        // RecordAchievements and EscapeCoinsEarn.
        if (PlayerPrefs.GetInt("Granny") == 1)
        {
            if (GrannyS) GrannyS.SetActive(true);
            // Resetting the killed flag goes with reactivating Granny, so she shows up in the
            // ending even if she was knocked out during play.
            if (EC) EC.GrannyKilled = false;
            if (Granny)
            {
                Granny.SetActive(true);
                var agGran = Granny.GetComponent<NavMeshAgent>();
                // With the agent, vision, bone controller and AI script disabled, the code can
                // place her directly and play the walk cycle without her behaviour taking over
                // again.
                if (agGran) agGran.enabled = false;
                var granny = Granny.GetComponent<AI_Granny>();
                if (granny)
                {
                    if (granny.EnemyVision) granny.EnemyVision.enabled = false;
                    if (granny.BC) granny.BC.enabled = false;
                    if (granny.EyeLock) granny.EyeLock.SetActive(false);
                    if (granny.Anim && granny.WalkAnim)
                    {
                        granny.Anim.CrossFade(granny.WalkAnim.name);
                    }

                    granny.enabled = false;
                }

                if (PosGrannyEndCar)
                {
                    Granny.transform.position = PosGrannyEndCar.position;
                    Granny.transform.rotation = PosGrannyEndCar.rotation;
                }

                if (CarGrannyParentTransform)
                {
                    // Parenting to the car transform makes her follow the car from now on, keeping
                    // the pose set just above relative to it.
                    Granny.transform.parent = CarGrannyParentTransform;
                }
            }
        }

        var grandpaChoice = PlayerPrefs.GetInt("Grandpa");
        if (grandpaChoice == 1 || grandpaChoice == 2)
        {
            if (GrandpaS) GrandpaS.SetActive(true);
            if (EC) EC.GrandpaKilled = false;
            if (Grandpa)
            {
                Grandpa.SetActive(true);
                var agGpa = Grandpa.GetComponent<NavMeshAgent>();
                if (agGpa) agGpa.enabled = false;
                var grandpa = Grandpa.GetComponent<AI_Grandpa>();
                if (grandpa)
                {
                    if (grandpa.EnemyVision) grandpa.EnemyVision.enabled = false;
                    if (grandpa.BC) grandpa.BC.enabled = false;
                    // Puts back Grandpa's stored mesh, shader and colour so he appears with his
                    // default look in the cutscene.
                    if (grandpa.Skin && grandpa.MeshGood) grandpa.Skin.sharedMesh = grandpa.MeshGood;
                    if (grandpa.Skin && grandpa.OldShader) grandpa.Skin.material.shader = grandpa.OldShader;
                    if (grandpa.Skin) grandpa.Skin.material.color = grandpa.OldColor;
                    if (grandpa.Anim && grandpa.WalkAnim)
                    {
                        grandpa.Anim.CrossFade(grandpa.WalkAnim.name);
                    }

                    var step = grandpa.Anim ? grandpa.Anim.GetComponent<EnemyFootstep>() : null;
                    if (step) step.CurrentGround = 2f;

                    grandpa.enabled = false;
                }

                if (PosGrandpaEndCar)
                {
                    Grandpa.transform.position = PosGrandpaEndCar.position;
                    Grandpa.transform.rotation = PosGrandpaEndCar.rotation;
                }

                if (CarGrandpaParentTransform)
                {
                    Grandpa.transform.parent = CarGrandpaParentTransform;
                }
            }

            if (GrandpaCarCutsceneRun)
            {
                GrandpaCarCutsceneRun.SetActive(true);
            }

            // Choice 1 shows the cane and choice 2 the shotgun; the other prop is hidden, so only
            // one appears.
            if (grandpaChoice == 1)
            {
                if (Cane) Cane.SetActive(true);
                if (Shotgun) Shotgun.SetActive(false);
            }
            else if (grandpaChoice == 2)
            {
                if (Cane) Cane.SetActive(false);
                if (Shotgun) Shotgun.SetActive(true);
            }
        }

        if (PlayerPrefs.GetInt("Granny") == 1)
        {
            if (CamGranny) CamGranny.SetActive(true);
        }
        else
        {
            if (CamNoGranny) CamNoGranny.SetActive(true);
        }

        // The Car route skips FinalizeEscape and does the same cleanup inline below. It also turns
        // off fog, which the door and cellar routes leave alone.
        StartCoroutine(WaitCar());
        RecordAchievements("Car");
        ElimBody();

        RenderSettings.fog = false;
        if (TimerUISwitch && UINew)
        {
            TimerUISwitch.transform.parent = UINew.transform;
        }

        if (PS) PS.TimerStopped = true;

        if (PlayerPrefs.GetInt("Teddied") == 1 && TeddyRoboPipe)
        {
            TeddyRoboPipe.SetActive(true);
        }
    }

    /// <summary>
    /// Freezes the mother spider in a new pose facing the player, then runs the shared shutdown
    /// inline along with the cellar music. It fades out over 0.4 seconds and hands over to
    /// WaitCellar for the ending shot.
    /// </summary>
    public void EscapeCellar()
    {
        if (PauseLogic) PauseLogic.enabled = false;
        if (MomSpider)
        {
            var align = MomSpider.GetComponent<MomAlign>();
            if (align) align.enabled = false;
            var mom = MomSpider.GetComponent<AI_MomSpider>();
            if (mom)
            {
                if (mom.Eyes && mom.Eyes.ScreamSee)
                    mom.Eyes.ScreamSee.SetActive(false);
                if (mom.Eyes) mom.Eyes.enabled = false;
                mom.enabled = false;
            }

            // The agent is turned off before the teleport so the position and rotation set below
            // are applied directly.
            var agent = MomSpider.GetComponent<NavMeshAgent>();
            if (agent) agent.enabled = false;
            if (MomNewPos)
            {
                MomSpider.transform.position = MomNewPos.position;
                MomSpider.transform.rotation = MomNewPos.rotation;
            }
        }

        if (BoneControllerMom)
        {
            // Both the cached LookAtMotor and the BoneLookFallback helper are pointed at
            // PlayerTarget before the controller is enabled, so the head is aimed as soon as bone
            // control resumes.
            var cachedLookAtMotor = BoneControllerMom.GetMotor<com.ootii.Actors.BoneControllers.LookAtMotor>();
            if (cachedLookAtMotor != null)
            {
                cachedLookAtMotor.TargetTransform = PlayerTarget;
            }

            BoneLookFallback.SetTarget(BoneControllerMom, PlayerTarget);
            BoneControllerMom.enabled = true;
        }

        if (MomBodyRSpider)
        {
            // Resets the body bone's local rotation so the idle animation starts from a neutral
            // pose.
            MomBodyRSpider.localRotation = Quaternion.identity;
        }

        if (MomAnim) MomAnim.CrossFade("MomIdle");
        if (GrannyS) GrannyS.SetActive(false);
        if (GrandpaS) GrandpaS.SetActive(false);
        if (BG)
        {
            BG.GrannyHunting = false;
            // The cellar route also clears the mother spider's hunting flag, which the other
            // routes never change.
            BG.MomHunting = false;
            if (BG.HouseMusic)
                BG.HouseMusic.gameObject.SetActive(false);
            if (BG.CellarMusic)
                BG.CellarMusic.gameObject.SetActive(false);
        }

        if (MobileFPS)
        {
            var crouch = MobileFPS.GetComponent<CrouchHolder>();
            if (crouch) crouch.enabled = false;
            var falling = MobileFPS.GetComponent<FallingHolder>();
            if (falling) falling.enabled = false;
            var fps = MobileFPS.GetComponent<MobileFPS>();
            if (fps)
            {
                fps.AbleToMove = false;
                fps.isAllowedToMove = false;
            }
        }

        if (Ray) Ray.enabled = false;
        if (SpaceT) SpaceT.SetActive(false);
        if (HandHold) HandHold.SetActive(false);
        if (MasterK) MasterK.SetActive(false);
        if (UIElem) UIElem.SetActive(false);
        if (Texts) Texts.SetActive(false);

        // The spider cellar music is switched on after the other music is off, so it plays by
        // itself.
        if (SpiderCellarMusic) SpiderCellarMusic.SetActive(true);
        EscapeCoinsEarn();

        if (ScreenEffects) ScreenEffects.NormalSee = false;
        if (Black) Black.CrossFadeAlpha(1f, 0.4f, false);
        StartCoroutine(WaitCellar());
        RecordAchievements("Pipe");
        FinalizeEscape();

        if (PlayerPrefs.GetInt("Teddied") == 1 && TeddyRoboPipe)
        {
            TeddyRoboPipe.SetActive(true);
        }
    }

    /// <summary>
    /// RoboGrandparents and WaitRobo run side by side. The grandparents are placed 8 seconds in,
    /// while the robot animation is still playing within WaitRobo's 16 second wait.
    /// </summary>
    public void EscapeRobo()
    {
        StopGameplayInputAndUI();
        if (ScreenEffects) ScreenEffects.NormalSee = false;
        if (Black) Black.CrossFadeAlpha(1f, 0.4f, false);
        StartCoroutine(RoboGrandparents());
        StartCoroutine(WaitRobo());
        RecordAchievements("Robo");
        FinalizeEscape();

        if (PlayerPrefs.GetInt("Teddied") == 1 && TeddyRoboPipe)
        {
            TeddyRoboPipe.SetActive(true);
        }
    }

    /// <summary>
    /// Adds a reward to the saved float "Coins" based on difficulty and which enemies were active,
    /// then writes the total back. For example, difficulty 3 with both grandparents and Slendrina
    /// gives 6.5 + 1.5 = 8 coins.
    /// </summary>
    public void EscapeCoinsEarn()
    {
        var coins = PlayerPrefs.GetFloat("Coins", 0);
        var difficulty = PlayerPrefs.GetInt("Diff");
        var grannySelected = PlayerPrefs.GetInt("Granny") == 1;
        var grandpaChoice = PlayerPrefs.GetInt("Grandpa");
        var grandpaSelected = grandpaChoice == 1 || grandpaChoice == 2;
        var slendrinaEnemy = PlayerPrefs.GetInt("SlendrinaEnemy") == 1;

        if (difficulty == 0)
        {
            // On difficulties 0 to 2, Granny, Grandpa or both give the same base; only harder
            // modes pay extra for both.
            var baseCoins = grannySelected || grandpaSelected ? 2f : 1f;
            coins += baseCoins;
            if (slendrinaEnemy) coins += 0.5f;
        }
        else if (difficulty == 1)
        {
            var baseCoins = grannySelected || grandpaSelected ? 3f : 1.5f;
            coins += baseCoins;
            if (slendrinaEnemy) coins += 0.75f;
        }
        else if (difficulty == 2)
        {
            var baseCoins = grannySelected || grandpaSelected ? 4f : 2f;
            coins += baseCoins;
            if (slendrinaEnemy) coins += 1f;
        }
        else if (difficulty == 3)
        {
            // On difficulties 3 to 5, a run with neither grandparent earns a base of 0, though the
            // Slendrina bonus is still added.
            var baseCoins = grannySelected && grandpaSelected ? 6.5f : (grannySelected || grandpaSelected ? 5f : 0f);
            coins += baseCoins;
            if (slendrinaEnemy) coins += 1.5f;
        }
        else if (difficulty == 4)
        {
            var baseCoins = grannySelected && grandpaSelected ? 8.5f : (grannySelected || grandpaSelected ? 7f : 0f);
            coins += baseCoins;
            if (slendrinaEnemy) coins += 2f;
        }
        else if (difficulty == 5)
        {
            var baseCoins = grannySelected && grandpaSelected ? 12.5f : (grannySelected || grandpaSelected ? 10f : 0f);
            coins += baseCoins;
            if (slendrinaEnemy) coins += 3f;
        }

        // Written back even when the difficulty matches no branch, in which case the stored value
        // stays the same.
        PlayerPrefs.SetFloat("Coins", coins);
    }

    /// <summary>
    /// Gives the 0.1 second fade five seconds before EndScene replaces the current scene.
    /// </summary>
    IEnumerator WaitDoor()
    {
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("EndScene");
    }

    /// <summary>
    /// Timeline from the start of the car escape: fade to black begins at 8.5 s, "The End" shows at
    /// 11.5 s and hides at 15.5 s, and the menu loads at 17.5 s.
    /// </summary>
    IEnumerator WaitCar()
    {
        yield return new WaitForSeconds(8.5f);
        if (Black) Black.CrossFadeAlpha(1f, 2f, false);
        yield return new WaitForSeconds(3);
        if (TheEndT) TheEndT.SetActive(true);
        yield return new WaitForSeconds(4);
        if (TheEndT) TheEndT.SetActive(false);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Starts 1.3 seconds in, once the 0.4 second fade has finished. The player object is then
    /// hidden and the screen fades back in on the cellar camera. With Granny selected she is posed
    /// at PosGrannyEndSC and the matching camera clip plays; otherwise the no-Granny clip plays.
    /// </summary>
    IEnumerator WaitCellar()
    {
        yield return new WaitForSeconds(1.3f);
        if (MobileFPS) MobileFPS.SetActive(false);
        if (Black) Black.CrossFadeAlpha(0f, 1.5f, false);
        if (CellarCam)
        {
            CellarCam.gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("Granny") == 1)
            {
                CellarCam.Play("escapeSceneCam");
                if (GrannyS) GrannyS.SetActive(true);
                if (EC) EC.GrannyKilled = false;
                if (Granny)
                {
                    Granny.SetActive(true);
                    var agGran = Granny.GetComponent<NavMeshAgent>();
                    if (agGran) agGran.enabled = false;
                    var granny = Granny.GetComponent<AI_Granny>();
                    if (granny)
                    {
                        if (granny.EnemyVision) granny.EnemyVision.enabled = false;
                        if (granny.BC) granny.BC.enabled = false;
                        if (granny.EyeLock) granny.EyeLock.SetActive(false);
                        if (granny.Anim)
                        {
                            // The named end clip is played directly, not cross-faded, so Granny
                            // snaps into the cutscene pose.
                            granny.Anim.Play("Granny_SpiderCellarEnd");
                        }

                        granny.enabled = false;
                    }

                    if (PosGrannyEndSC)
                    {
                        Granny.transform.position = PosGrannyEndSC.position;
                        Granny.transform.rotation = PosGrannyEndSC.rotation;
                    }
                }
            }
            else
            {
                CellarCam.Play("escapeSceneCamNoGranny");
            }
        }

        // After the 13 second shot, the fade, title and menu load follow the same 3, 4 and 2
        // second pattern as WaitCar, ending about 23.3 seconds after the escape began.
        yield return new WaitForSeconds(13f);
        if (Black) Black.CrossFadeAlpha(1f, 2f, false);
        yield return new WaitForSeconds(3);
        if (TheEndT) TheEndT.SetActive(true);
        yield return new WaitForSeconds(4);
        if (TheEndT) TheEndT.SetActive(false);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Starts 1.3 seconds in, under black. It starts the robot animation, hides the player and the
    /// attic sound object, and fades back in.
    /// </summary>
    IEnumerator WaitRobo()
    {
        yield return new WaitForSeconds(1.3f);
        RenderSettings.fog = false;
        if (RoboAnim) RoboAnim.Play("EscapeRobot");
        if (MobileFPS) MobileFPS.SetActive(false);
        if (SoundAttic) SoundAttic.SetActive(false);
        if (Black) Black.CrossFadeAlpha(0f, 1.5f, false);
        yield return new WaitForSeconds(16f);
        // A duration of 0 makes the screen go black at once, unlike the 2 second fades in the
        // other endings. The menu loads about 26.3 seconds after the escape began.
        if (Black) Black.CrossFadeAlpha(1f, 0f, false);
        yield return new WaitForSeconds(3);
        if (TheEndT) TheEndT.SetActive(true);
        yield return new WaitForSeconds(4);
        if (TheEndT) TheEndT.SetActive(false);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Waits 8 seconds, then poses each selected grandparent at their robot-ending spot using their
    /// search animation. The AI is disabled the same way as in the car and cellar endings, but
    /// nothing is parented here, so they stay where they are placed.
    /// </summary>
    IEnumerator RoboGrandparents()
    {
        yield return new WaitForSeconds(8);
        if (PlayerPrefs.GetInt("Granny") == 1)
        {
            if (GrannyS) GrannyS.SetActive(true);
            if (EC) EC.GrannyKilled = false;
            if (Granny)
            {
                Granny.SetActive(true);
                var agGran = Granny.GetComponent<NavMeshAgent>();
                if (agGran) agGran.enabled = false;
                var granny = Granny.GetComponent<AI_Granny>();
                if (granny)
                {
                    if (granny.EnemyVision) granny.EnemyVision.enabled = false;
                    if (granny.BC) granny.BC.enabled = false;
                    if (granny.EyeLock) granny.EyeLock.SetActive(false);
                    if (granny.Anim && granny.Search)
                    {
                        granny.Anim.CrossFade(granny.Search.name);
                    }

                    granny.enabled = false;
                }

                if (PosGrannyEnd)
                {
                    Granny.transform.position = PosGrannyEnd.position;
                    Granny.transform.rotation = PosGrannyEnd.rotation;
                }
            }
        }

        var grandpaChoice = PlayerPrefs.GetInt("Grandpa");
        if (grandpaChoice == 1 || grandpaChoice == 2)
        {
            if (GrandpaS) GrandpaS.SetActive(true);
            if (EC) EC.GrandpaKilled = false;
            if (Grandpa)
            {
                Grandpa.SetActive(true);
                var agGpa = Grandpa.GetComponent<NavMeshAgent>();
                if (agGpa) agGpa.enabled = false;
                var grandpa = Grandpa.GetComponent<AI_Grandpa>();
                if (grandpa)
                {
                    if (grandpa.EnemyVision) grandpa.EnemyVision.enabled = false;
                    if (grandpa.BC) grandpa.BC.enabled = false;
                    if (grandpa.Skin && grandpa.MeshGood) grandpa.Skin.sharedMesh = grandpa.MeshGood;
                    if (grandpa.Skin && grandpa.OldShader) grandpa.Skin.material.shader = grandpa.OldShader;
                    if (grandpa.Skin) grandpa.Skin.material.color = grandpa.OldColor;
                    if (grandpa.Anim && grandpa.Search)
                    {
                        grandpa.Anim.CrossFade(grandpa.Search.name);
                    }

                    grandpa.enabled = false;
                }

                if (PosGrandpaEnd)
                {
                    Grandpa.transform.position = PosGrandpaEnd.position;
                    Grandpa.transform.rotation = PosGrandpaEnd.rotation;
                }
            }
        }
    }
}
