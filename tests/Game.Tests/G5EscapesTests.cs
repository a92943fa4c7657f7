/*
 * Drives each house exit through the escape logic and checks what it leaves behind: the coins paid
 * on top of a starting 10, the exact set of achievement flags in PlayerPrefs, the stopped run and
 * the timed ending that follows. The constructor builds one Escapes object wired to the shared
 * player, ray and player status. Tests either use exit spots through the ray, board the car by key
 * or call the escape methods directly, then advance time with Seconds and Frames. The last tests
 * load the end scene and drive its cutscene, its holiday dressing and the game-over camera, each
 * of which ends in the menu scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G5: the escapes by the front door, the car, the cellar pipe and the robot; each stops the
    /// run, pays coins, records achievements and plays its ending.</summary>
    public class G5EscapesTests : HouseWorld
    {
        /// <summary>
        /// Every achievement key the checks look at; a flag set outside this list goes unnoticed,
        /// and a listed flag that is set but not expected fails the test.
        /// </summary>
        static readonly string[] Achievements =
        {
            "EX_Door", "EX_Car", "EX_Pipe", "EX_Robo", "EASY_Escape", "EASY_Car", "NOR_Escape", "NOR_Robo", "NOR_Grandpa", "NOR_Both",
            "HARD_Car", "HARD_Pipe", "HARD_BothRobo", "HARD_Both", "EX_BothRobo", "EX_Both", "Unseen", "NoWP", "NoDie", "IM_Both",
            "IM_Door", "IM_Car", "IM_Pipe", "IM_Robo", "IM_NoSee", "IM_NoWP", "HARD_NoDyingBoth", "HOL_Esc", "HOL_Robo", "HOL_Both",
            "HOL_AllRoutesExtrasBoth",
        };

        readonly Escapes Esc;
        readonly GameObject Granny;

        /// <summary>
        /// Builds the escape rig once per test, with the movement component disabled so it does not
        /// move the player while the tests drive the run.
        /// </summary>
        public G5EscapesTests()
        {
            // The baseline for all coin asserts, so a test expecting 13 means the escape paid 3.
            PlayerPrefs.SetFloat("Coins", 10f);
            var fps = Player.AddComponent<MobileFPS>();
            fps.enabled = false;
            fps.playerCamera = Ray.transform;
            fps.CameraAnim = Clips(Ray.gameObject, "idle");
            Esc = Make<Escapes>("Escapes");
            Esc.MobileFPS = Player; Esc.Ray = Ray; Esc.PS = PS;
            Wire(Esc, true, "Black", "PauseLogic", "BG", "SpaceT", "HandHold", "MasterK", "UIElem", "Texts", "UINew", "TimerUISwitch",
                "PosGrannyEnd", "PosGrannyEndSC", "PosGrannyEndCar", "SoundAttic");
            // This group holds the scene objects that later asserts check, such as the end text,
            // the cellar music, the cameras and the robot animation.
            Wire(Esc, false, "GrannyS", "GrandpaS", "TheEndT", "SpiderCellarMusic", "CamPlayerCar", "CamGranny", "CamNoGranny",
                "TeddyRoboPipe", "CellarCam", "RoboAnim");
            Clips(Esc.CellarCam.gameObject, "escapeSceneCam", "escapeSceneCamNoGranny");
            Clips(Esc.RoboAnim.gameObject, "EscapeRobot");
            Esc.BG.HouseMusic = Make<AudioSource>("HouseMusic");
            // The two end spots are set apart so the pipe and robot tests can tell which one
            // Granny was moved to.
            Esc.PosGrannyEnd.position = new Vector3(50, 0, 0);
            Esc.PosGrannyEndSC.position = new Vector3(60, 0, 0);
            // Granny starts far from both end spots, so equality with one of them proves she was
            // moved.
            Granny = Obj("Granny", new Vector3(-40, 0, 0));
            Granny.AddComponent<NavMeshAgent>();
            Esc.Granny = Granny;
            // Lets the ray reach this Escapes object when a test uses an exit spot.
            Ray.Escapes = Esc;
        }

        /// <summary>The run is stopped: no pause, no moving, no using, the timer halted, the screen going black.</summary>
        void AssertRunStopped()
        {
            Assert.False(Esc.PauseLogic.enabled || Ray.enabled);
            Assert.False(Player.GetComponent<MobileFPS>().AbleToMove || Player.GetComponent<CrouchHolder>().enabled);
            Assert.False(Esc.UIElem.activeSelf || Esc.HandHold.activeSelf);
            Assert.True(PS.TimerStopped);
            // The timer display counts as switched once it has been reparented under the new UI.
            Assert.Same(Esc.UINew.transform, Esc.TimerUISwitch.transform.parent);
        }

        /// <summary>
        /// Takes a comma list of keys; an empty string splits to nothing, so the assert then
        /// demands that no listed achievement is set.
        /// </summary>
        void AssertAchievements(string earned)
        {
            var want = earned.Split(',', System.StringSplitOptions.RemoveEmptyEntries);
            // Both sides are sorted so the order of the list does not matter, only the set of keys
            // equal to 1.
            Assert.Equal(want.OrderBy(a => a), Achievements.Where(a => PlayerPrefs.GetInt(a) == 1).OrderBy(a => a));
        }

        [Fact]
        public void FrontDoor_UnlockedWithTheMasterKey_EndsTheRunInTheEndScene()
        {
            PlayerPrefs.SetInt("Diff", 1);
            PlayerPrefs.SetInt("Granny", 1);
            HP.PlankHit = 2f;
            // Together with the plank count this marks every other door lock as done, so only the
            // held key is missing.
            HP.UsedPadlockKey = HP.CutWire1 = HP.CutWire2 = HP.UsedCode = true;
            var exit = Spot("ExitDoorCollEscape");
            var key = Hold("H_MK");

            // One use both spends the held key and triggers the escape, as the next asserts show.
            Use(exit);

            Assert.False(key.activeSelf);
            Assert.True(HP.UsedMaster);
            // On Diff 1 with Granny on, the door pays 3 coins (10 to 13), matching the Door row of
            // the payment theory with Diff 1.
            Assert.Equal(13f, PlayerPrefs.GetFloat("Coins"));
            AssertAchievements("NOR_Escape");
            AssertRunStopped();
            // The black overlay is fully opaque 0.2 s after the escape.
            Seconds(0.2f);
            Assert.Equal(1f, Esc.Black.canvasRenderer.GetAlpha());
            // At 4.9 s the scene has not changed yet; by 5.1 s it is EndScene, so the load falls
            // between the two.
            Seconds(4.7f);
            Assert.NotEqual("EndScene", SceneManager.GetActiveScene().name);
            Seconds(0.2f);
            Assert.Equal("EndScene", SceneManager.GetActiveScene().name);
            // Coins are unchanged after the scene change, so the escape paid only once.
            Assert.Equal(13f, PlayerPrefs.GetFloat("Coins"));
            NoErrors();
        }

        /// <summary>
        /// With no lock work done, each exit only shows its refusal text; the held item stays, the
        /// ray stays enabled and the timer keeps running.
        /// </summary>
        [Theory]
        [InlineData("ExitDoorCollEscape", "H_MK", "I can't escape yet")]
        [InlineData("CollEnterBody", "H_HA", "Something is wrong. The Robot won't charge")]
        public void Escape_NotReadyYet_SaysSo_AndTheRunGoesOn(string spot, string item, string text)
        {
            PlayerPrefs.SetInt("Granny", 1);
            var held = Hold(item);

            Use(Spot(spot));
            // Six seconds pass so that any delayed ending would have changed the scene by the time
            // of the menu check.
            Seconds(6f);

            Assert.Equal(text, Need.text);
            Assert.True(held.activeSelf && Ray.enabled && !PS.TimerStopped);
            Assert.Equal(10f, PlayerPrefs.GetFloat("Coins"));
            AssertAchievements("");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            NoErrors();
        }

        [Fact]
        public void CellarPipe_IronDoorsOpened_PlayerCrawlsIn_EscapesOnce_ThenTheMenu()
        {
            // Diff 2 with both enemies on and no seen, weapon or death flags pays 4 coins and adds
            // HARD_NoDyingBoth, which the Pipe theory row with those flags set does not earn.
            PlayerPrefs.SetInt("Diff", 2);
            PlayerPrefs.SetInt("Granny", 1);
            PlayerPrefs.SetInt("Grandpa", 1);
            // The leave trigger carries the pipe escape and a trigger collider at z 40; it starts
            // inactive so that only opening the iron doors arms it.
            var pipe = HP.TriggerLeave.AddComponent<SpiderCellarEscape>();
            HP.TriggerLeave.transform.position = new Vector3(0, 0, 40);
            HP.TriggerLeave.AddComponent<BoxCollider>().isTrigger = true;
            HP.TriggerLeave.SetActive(false);
            pipe.Escapes = Esc;
            var ironDoor = Spot("1_IronDoor_L");

            Use(ironDoor);
            Assert.True(HP.OpenedIronDoors && HP.IronDoors.IsPlaying("openIrondoors"));
            Assert.True(HP.TriggerLeave.activeSelf);
            Assert.Equal(10f, PlayerPrefs.GetFloat("Coins"));
            // Stepping into the trigger starts the escape on the next frame.
            Player.transform.position = new Vector3(0, 0, 40);
            Frames(1);
            Assert.Equal(14f, PlayerPrefs.GetFloat("Coins"));
            AssertAchievements("HARD_Pipe,HARD_Both,HARD_NoDyingBoth");
            AssertRunStopped();
            Assert.True(Esc.SpiderCellarMusic.activeSelf);
            // Leaving and re-entering the trigger leaves the coins at 14, so the pipe escape pays
            // only once.
            Player.transform.position = Vector3.zero;
            Frames(1);
            Player.transform.position = new Vector3(0, 0, 40);
            Frames(1);
            Assert.Equal(14f, PlayerPrefs.GetFloat("Coins"));

            // At 1.4 s the player is gone and the cellar camera plays the clip with Granny,
            // because Granny is on.
            Seconds(1.4f);
            Assert.False(Player.activeSelf);
            Assert.True(Esc.CellarCam.gameObject.activeSelf && Esc.CellarCam.IsPlaying("escapeSceneCam"));
            // Granny is placed on the cellar end spot with her agent off, so the agent does not
            // pull her back onto the mesh.
            Assert.Equal(Esc.PosGrannyEndSC.position, Granny.transform.position);
            Assert.False(Granny.GetComponent<NavMeshAgent>().enabled);
            // The end text appears by 17.9 s after the escape, and the menu loads by 24.1 s.
            Seconds(16.5f);
            Assert.True(Esc.TheEndT.activeSelf);
            Seconds(6.2f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            NoErrors();
        }

        [Fact]
        public void Robot_ChargedAndBoarded_EscapesToTheMenu()
        {
            // Diff 3 with Granny on and Grandpa set to 2, with no seen, weapon or death flags,
            // pays 6.5 coins and adds Unseen and NoWP.
            PlayerPrefs.SetInt("Diff", 3);
            PlayerPrefs.SetInt("Granny", 1);
            PlayerPrefs.SetInt("Grandpa", 2);
            HP.PlacedUSB = HP.fuseInPlace = true;
            // USB, fuse and all four sites are done, so the button can start the recharge.
            HP.RechargedSites = 4f;
            Wire(HP, false, "Sparking1", "Sparking2", "Sparking3", "Sparking4", "ChargeSpark1", "ChargeSpark2", "ChargeSpark3", "ChargeSpark4", "YesStatus");
            var button = Spot("ButtonRoboSparking");
            var body = Spot("CollEnterBody");

            Use(button);
            Assert.True(HP.IsRecharging);
            // The recharge has finished by 13.8 s and the status text reads YES.
            Seconds(13.8f);
            Assert.True(HP.RechargedRobot);
            Assert.Equal("YES", HP.YesStatus.text);
            // Boarding the charged robot is what triggers the escape.
            Use(body);

            Assert.Equal(16.5f, PlayerPrefs.GetFloat("Coins"));
            AssertAchievements("EX_Robo,EX_BothRobo,EX_Both,Unseen,NoWP");
            AssertRunStopped();
            // At 1.4 s the robot clip plays and the player is gone; at 8.2 s Granny stands on the
            // main end spot with her sound object on; by 26.4 s the menu loads.
            Seconds(1.4f);
            Assert.True(Esc.RoboAnim.IsPlaying("EscapeRobot"));
            Assert.False(Player.activeSelf);
            Seconds(6.8f);
            Assert.Equal(Esc.PosGrannyEnd.position, Granny.transform.position);
            Assert.True(Esc.GrannyS.activeSelf);
            Seconds(18.2f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            NoErrors();
        }

        [Fact]
        public void Car_RepairedAndBoarded_DrivesOffToTheMenu()
        {
            // Diff 0 with only Granny on pays 2 coins (10 to 12), matching the Car row with Diff
            // 0.
            PlayerPrefs.SetInt("Diff", 0);
            PlayerPrefs.SetInt("Granny", 1);
            HP.PlacedCarBattery = HP.PlacedEnginePart = HP.usedSparkPlug = HP.TankFuelled = HP.openedPort = true;
            // The car parts and the engine count are set so the car counts as repaired before the
            // player boards.
            HP.SkruvEngine = 6f;
            var car = Make<CarEscape>("Car", new Vector3(20, 0, 0));
            car.Puzzles = HP; car.PlayerStatus = PS; car.Escapes = Esc;
            Esc.CarGrannyParentTransform = Obj("GrannySeat", parent: car.transform).transform;
            var hide = Make<CarHide>("CarHide", new Vector3(20, 0, 0));
            var near = hide.gameObject.AddComponent<BoxCollider>();
            // A 3 by 2 by 5 trigger centred on the car reaches 2.5 units along z, so the player at
            // z 1.5 stands inside it.
            near.isTrigger = true; near.size = new Vector3(3, 2, 5);
            hide.PlayerStatus = PS; hide.CarShit = car; hide.Escapes = Esc; hide.Player = Player; hide.RayP = Ray;
            hide.PlayerNewPos = Obj("DriverSeat", new Vector3(20, 0.5f, 0), parent: car.transform).transform;
            hide.OriginalCam = Ray.gameObject; hide.CamHand = Obj("CarCamHand");
            Wire(hide, true, "ButtonSprite", "Audio", "Canvas");
            hide.Handheld = Make<FollowHand>("Hand"); hide.Handheld.Head = Ray.gameObject;
            // The three enemy watchers are created and disabled in one pass, so their updates do
            // not run during boarding.
            foreach (var eyes in new MonoBehaviour[] { hide.GrannyEye = Make<Eyes_Granny>("GrannyEyes"), hide.GrandpaEye = Make<Eyes_Grandpa>("GrandpaEyes"),
                hide.AISlendrina = Make<AI_Slendrina>("Slendrina") }) eyes.enabled = false;

            Player.transform.position = new Vector3(20, 0, 1.5f);
            // A second inside the trigger sets NearCar, which the R key needs in order to board.
            Seconds(1f);
            Assert.True(hide.NearCar);
            Input.SetKey(KeyCode.R, true);
            Frames(1);
            Input.SetKey(KeyCode.R, false);
            // R is held for one frame and released; two more frames let boarding and the car
            // escape finish.
            Frames(2);

            Assert.True(PS.InCar && car.CarMoving);
            Assert.Equal(12f, PlayerPrefs.GetFloat("Coins"));
            AssertAchievements("EASY_Escape,EASY_Car");
            AssertRunStopped();
            // Boarding turns the fog and the player car camera off and shows the Granny camera,
            // with Granny seated on the car's parent transform.
            Assert.False(RenderSettings.fog || Esc.CamPlayerCar.activeSelf);
            Assert.True(Esc.CamGranny.activeSelf);
            Assert.Same(Esc.CarGrannyParentTransform, Granny.transform.parent);
            // After 2 s the car has passed z 5 and the player's z matches it to 2 decimals, so the
            // player rides along; the menu loads 15.6 s later.
            Seconds(2f);
            Assert.True(car.transform.position.z > 5f);
            Assert.Equal(car.transform.position.z, Player.transform.position.z, 2);
            Seconds(15.6f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            NoErrors();
        }

        /// <summary>
        /// Each row is route, Diff, Granny, Grandpa and Slendrina prefs, the seen, weapon and death
        /// flags, the coins paid above 10 and the expected achievements. For example, Pipe on Diff
        /// 2 with all enemies and the flags set pays 5 and loses HARD_NoDyingBoth, while the Diff 7
        /// row pays 0 and records nothing but still stops the run.
        /// </summary>
        [Theory]
        [InlineData("Door", 0, 1, 0, 0, false, 2f, "EASY_Escape")]
        [InlineData("Door", 0, 0, 0, 1, false, 1.5f, "")]
        [InlineData("Car", 0, 0, 2, 0, false, 2f, "EASY_Escape,EASY_Car")]
        [InlineData("Robo", 1, 1, 0, 1, false, 3.75f, "NOR_Escape,NOR_Robo")]
        [InlineData("Pipe", 1, 0, 1, 0, false, 3f, "NOR_Escape,NOR_Grandpa")]
        [InlineData("Door", 1, 1, 2, 0, false, 3f, "NOR_Escape,NOR_Both")]
        [InlineData("Car", 2, 1, 0, 0, false, 4f, "HARD_Car")]
        [InlineData("Pipe", 2, 1, 1, 1, true, 5f, "HARD_Pipe,HARD_Both")]
        [InlineData("Door", 3, 0, 0, 1, false, 1.5f, "EX_Door,Unseen,NoWP")]
        [InlineData("Pipe", 3, 1, 0, 0, true, 5f, "EX_Pipe")]
        [InlineData("Car", 4, 1, 0, 1, false, 9f, "NoDie,IM_Car,IM_NoSee,IM_NoWP")]
        [InlineData("Door", 4, 1, 1, 0, true, 8.5f, "IM_Both,IM_Door")]
        [InlineData("Robo", 5, 1, 1, 1, false, 15.5f, "HOL_Esc,HOL_Robo,HOL_Both")]
        [InlineData("Door", 5, 0, 1, 0, false, 10f, "")]
        [InlineData("Door", 7, 1, 1, 1, false, 0f, "")]
        public void Escape_PaysCoins_AndRecordsAchievements_ByDifficultyAndEnemies(string route, int diff, int granny, int grandpa,
            int slendrina, bool seenHurtOrArmed, float coins, string earned)
        {
            PlayerPrefs.SetInt("Diff", diff);
            PlayerPrefs.SetInt("Granny", granny);
            PlayerPrefs.SetInt("Grandpa", grandpa);
            PlayerPrefs.SetInt("SlendrinaEnemy", slendrina);
            // One bool sets all three flags, so a true row tests losing Unseen, NoWP and NoDie
            // style achievements together.
            Esc.SeenOnce = Esc.UsedWPOnce = Esc.DiedOnce = seenHurtOrArmed;
            // A frame runs after the prefs and flags are set and before the escape is called.
            Frames(1);

            Escape(route);

            // The cases in the data show that coins grow with Diff, with each enemy present and
            // with a clean run.
            Assert.Equal(10f + coins, PlayerPrefs.GetFloat("Coins"));
            AssertAchievements(earned);
            AssertRunStopped();
            NoErrors();
        }

        [Fact]
        public void Escape_WithGlitchesOn_PaysCoinsButRecordsNoAchievement()
        {
            PlayerPrefs.SetInt("Diff", 2);
            PlayerPrefs.SetInt("Granny", 1);
            // With this pref on, the Diff 2 door still pays 4 coins but records no achievement at
            // all.
            PlayerPrefs.SetInt("GlitchesAndShit", 1);
            Frames(1);

            Esc.EscapeDoor();

            Assert.Equal(14f, PlayerPrefs.GetFloat("Coins"));
            AssertAchievements("");
        }

        [Fact]
        public void Escape_WithEveryRouteReadyOnHollowWithExtras_RecordsTheAllRoutesAchievement()
        {
            PlayerPrefs.SetInt("Diff", 5);
            // Extras on Diff 5, with both enemies and every route's parts done, earns the extra
            // all-routes key on top of the Diff 5 robot achievements.
            PlayerPrefs.SetInt("Extras", 1);
            PlayerPrefs.SetInt("Granny", 1);
            PlayerPrefs.SetInt("Grandpa", 1);
            Esc.HPA = Make<HPA>("HPA");
            Esc.HPA.Puzzles = HP;
            HP.PlankHit = 2f;
            HP.SkruvEngine = 6f;
            HP.UsedPadlockKey = HP.CutWire1 = HP.CutWire2 = HP.UsedCode = HP.UsedBattery = HP.OpenedExLock = HP.PlacedEnginePart = HP.PlacedCarBattery
                = HP.usedSparkPlug = HP.openedPort = HP.TankFuelled = HP.PlacedStick = HP.UsedChainCutter = HP.UsedRustyPadlock = true;
            // HPA is checked after two frames while the robot is still uncharged, then again one
            // frame after the charge, so its route check runs each frame.
            Frames(2);
            Assert.False(Esc.HPA.SetHolRoutesUp);
            HP.RechargedRobot = true;
            Frames(1);

            Esc.EscapeRobo();

            // This pays 12.5 coins; the Diff 5 robot row with Slendrina also on pays 15.5.
            Assert.Equal(22.5f, PlayerPrefs.GetFloat("Coins"));
            AssertAchievements("HOL_Esc,HOL_Robo,HOL_Both,HOL_AllRoutesExtrasBoth");
        }

        /// <summary>
        /// Maps a theory route name to its escape method; any other name calls nothing.
        /// </summary>
        void Escape(string route)
        {
            switch (route)
            {
                case "Door": Esc.EscapeDoor(); break;
                case "Car": Esc.EscapeCar(); break;
                case "Pipe": Esc.EscapeCellar(); break;
                case "Robo": Esc.EscapeRobo(); break;
            }
        }

        /// <summary>The door escape's scene load, as WaitDoor asks it: the house goes, "EndScene" comes.</summary>
        static void EnterEndScene()
        {
            SceneManager.LoadScene("EndScene");
            Frames(1);
        }

        /// <summary>
        /// Builds the minimal cutscene rig: a black image to fade and the two renderers whose alpha
        /// the cutscene changes.
        /// </summary>
        static Traveler ForestCutscene()
        {
            var traveler = Make<Traveler>("Traveler");
            traveler.Black = Make<Image>("Black");
            traveler.Slendrina = Make<MeshRenderer>("Slendrina");
            traveler.SlendrinaHair = Make<MeshRenderer>("SlendrinaHair");
            return traveler;
        }

        [Fact]
        public void EndScene_FadesIn_PlaysTheCutscene_ThenReturnsToTheMenu()
        {
            EnterEndScene();
            Assert.Equal("EndScene", SceneManager.GetActiveScene().name);
            // Unity's overloaded equality reports the house objects as destroyed once the end
            // scene has replaced the house scene.
            Assert.True(Player == null);
            Assert.True(Esc == null);
            var traveler = ForestCutscene();
            traveler.GrandpaAnim = Clips(Obj("Grandpa"), "GrandpaEntersHouse");
            var grannyRoot = Obj("GrannyRoot", active: false);
            traveler.GrannyBat = Clips(Obj("GrannyBat", parent: grannyRoot.transform), "Granny_Attack");
            traveler.Scream = Obj("Scream", active: false);
            traveler.BloodScreen = Obj("Blood", active: false);

            // The black image is still opaque at 0.9 s and fully clear by 3.9 s.
            Seconds(0.9f);
            Assert.Equal(1f, traveler.Black.canvasRenderer.GetAlpha());
            Seconds(3f);
            Assert.Equal(0f, traveler.Black.canvasRenderer.GetAlpha());

            // The cutscene steps are called directly in their running order, each checked before
            // the next.
            traveler.SlendrinaExpose();
            Assert.True(traveler.GrandpaAnim.IsPlaying("GrandpaEntersHouse"));
            Seconds(1f);
            // After a second, Slendrina's alpha is above 1 and the hair's alpha is 0.4 to one
            // decimal.
            Assert.True(traveler.Slendrina.material.color.a > 1f);
            Assert.Equal(0.4f, traveler.SlendrinaHair.material.color.a, 1);
            traveler.GrannyActivates();
            traveler.GrannyAttacks();
            traveler.BloodScreenHappens();
            Assert.True(grannyRoot.activeSelf && traveler.Scream.activeSelf && traveler.BloodScreen.activeSelf);
            Assert.True(traveler.GrannyBat.IsPlaying("Granny_Attack"));
            traveler.FadeAway();
            // The fade out is opaque after 0.6 s, before the scene is left.
            Seconds(0.6f);
            Assert.Equal(1f, traveler.Black.canvasRenderer.GetAlpha());
            traveler.SceneMoveOut();
            Frames(1);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            NoErrors();
        }

        [Fact]
        public void EndScene_EscapeKey_LeavesForTheMenu()
        {
            EnterEndScene();
            ForestCutscene();
            Frames(2);
            // One tap of Escape during the cutscene loads the menu on the next frame.
            Input.Tap(KeyCode.Escape);
            Frames(1);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            NoErrors();
        }

        [Theory]
        [InlineData(0, false, false)]
        [InlineData(2, true, false)]
        [InlineData(6, false, true)]
        public void EndScene_DressedForTheHoliday(int holiday, bool christmas, bool pride)
        {
            // Holiday 2 dresses the scene for Christmas and 6 shows the pride objects; 0 changes
            // nothing, leaving Santa white and hidden.
            PlayerPrefs.SetInt("Holiday", holiday);
            EnterEndScene();
            var dress = Make<EndSceneHolidays>("Holidays");
            dress.Santa = Obj("Santa");
            dress.Santa.AddComponent<Animator>();
            dress.Santa.SetActive(false);
            dress.SantaRenderer = Make<MeshRenderer>("SantaBody");
            dress.NewSantaColor = Color.green;
            dress.TheEndTR = Make<MeshRenderer>("TheEnd");
            // The end text's texture is compared by reference, so the Christmas row proves this
            // exact texture was applied.
            dress.MerryCHText = new Texture2D(2, 2);
            dress.holidayPrideStuff = new[] { Obj("Flag", active: false), Obj("Banner", active: false) };

            Frames(2);

            Assert.Equal(christmas, dress.Santa.activeSelf);
            Assert.Equal(christmas, dress.TheEndTR.material.mainTexture == dress.MerryCHText);
            Assert.Equal(christmas ? Color.green : Color.white, dress.SantaRenderer.material.color);
            Assert.All(dress.holidayPrideStuff, g => Assert.Equal(pride, g.activeSelf));
            NoErrors();
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(1, 2)]
        public void GameOverCamera_ShowsTheTrapForTheTextures_ThenSendEndsInTheMenu(int textures, int grandpa)
        {
            // Textures 0 shows the plain trap and 1 the other one; Grandpa 2 makes his shooting
            // clip play.
            PlayerPrefs.SetInt("Textures", textures);
            PlayerPrefs.SetInt("Grandpa", grandpa);
            var go = Make<Gameovers>("Gameovers");
            go.TextEnd = Obj("TheEnd", active: false);
            go.TextEnd.AddComponent<Image>();
            var cam = Make<EndCam4>("EndCam4");
            cam.GO = go;
            cam.BearTrap = Obj("BearTrap", active: false);
            cam.BearTrapNM = Obj("BearTrapNM", active: false);
            cam.GrandpaAnim = Clips(Obj("GrandpaEnd"), "shootGun");
            cam.AtticNoise = Obj("AtticFan");
            // One frame after setup, exactly one of the two traps is shown.
            Frames(1);
            Assert.Equal(textures == 1, cam.BearTrapNM.activeSelf);
            Assert.Equal(textures == 0, cam.BearTrap.activeSelf);

            cam.AtticFanNoiseBegone();
            cam.GrandpaShootEnd();
            cam.Fade();
            Assert.True(go.Fadin);
            Assert.Equal(grandpa == 2, cam.GrandpaAnim.IsPlaying("shootGun"));
            Assert.False(cam.AtticNoise.activeSelf);
            // After Send, the end text is on by 2.1 s and the menu loads by 9.6 s, which destroys
            // the camera.
            cam.Send();
            Seconds(2.1f);
            Assert.True(go.TextEnd.activeSelf);
            Seconds(7.5f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.True(cam == null);
            NoErrors();
        }
    }
}
