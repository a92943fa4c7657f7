/*
 * Tests the menu's Play and quit paths and what the earned state shows. The first test marks
 * achievements as earned, checks the menu's colours and Slendrina figure, then clicks Play and
 * Start and counts scene loads to prove the game loads exactly once. The toggle test runs two menu
 * sessions, switching Robot and SP on only in the first, and checks GrannyRobot and
 * SpecialEffectsManager in each game started. The quit theory checks when LoadGame quits,
 * depending on the state of GINPUT.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.M2ShopTests;

namespace Game.Tests
{
    /// <summary>M6 Play and quit: earned achievements and the Slendrina figure in the menu, Play loading the game, the quit paths.</summary>
    public class M6PlayTests : World
    {
        /// <summary>
        /// Starts the game the way Start does and waits 3.6 seconds, by which the "Scene" scene
        /// must be active.
        /// </summary>
        static void Play(MainMenu menu)
        {
            menu.PlayLoad();
            Seconds(3.6f);
            Assert.Equal("Scene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void EarnedAchievementsShowSlendrinaMovesAndPlayLoadsTheGameOnce()
        {
            // Earned in earlier runs: the door escape on Extreme, the teddy in the crib (which
            // unlocks Slendrina) and every route on a holiday.
            foreach (var key in new[] { "EX_Door", "SlendrinaUnlock", "HOL_AllRoutesExtrasBoth" }) PlayerPrefs.SetInt(key, 1);
            var menu = Make<MainMenu>("MainMenu");
            (menu.EX_Door, menu.EX_Car, menu.TeddyCrib) = (Make<Image>("EX_Door"), Make<Image>("EX_Car"), Make<Image>("TeddyCrib"));
            menu.Trophy = Off("Trophy");
            menu.Slendrina = Off("Option_Slendrina").AddComponent<Toggle>();
            menu.SlendrinaMenu = Off("SlendrinaFigure");
            var figure = menu.SlendrinaMenu.AddComponent<SlendrinaMenu>();
            // The figure gets two spots to jump between; the test only checks that it ends up on
            // one of them.
            figure.TeleportPositions = new[] { Obj("Spot1", new Vector3(5, 0, 0)).transform, Obj("Spot2", new Vector3(0, 0, 5)).transform };
            (menu.FirstP, menu.SecondP, menu.CamHallway) = (Obj("FirstPanel"), Off("SettingsPanel"), Obj("CamHallway"));
            // The Play button is wired to call OnClickPlay and switch from the first panel to the
            // settings panel, as the menu's own button would.
            var play = Btn("Play", () => { menu.OnClickPlay(); menu.FirstP.SetActive(false); menu.SecondP.SetActive(true); });
            var start = Btn("Start", menu.PlayLoad);
            int loads = 0;
            // Every scene load increments loads, so clicking Start twice can be shown to load only
            // once.
            System.Action<Scene, LoadSceneMode> counted = (s, m) => loads++;
            SceneManager.sceneLoaded += counted;
            Frames();
            // Earned achievements are shown green; EX_Car was not seeded, so it must not be green.
            Assert.Equal(Color.green, menu.EX_Door.color);
            Assert.Equal(Color.green, menu.TeddyCrib.color);
            Assert.NotEqual(Color.green, menu.EX_Car.color);
            Assert.True(menu.Trophy.activeSelf);

            Assert.True(menu.Slendrina.gameObject.activeSelf);
            menu.Slendrina.isOn = true;
            Frames();
            Assert.True(menu.SlendrinaMenu.activeSelf);
            // After 5.1 seconds the visible figure is expected to have moved to one of its
            // teleport spots.
            Seconds(5.1f);
            Assert.Contains(figure.transform.position, figure.TeleportPositions.Select(t => t.position));

            play.onClick.Invoke();
            // Escape after Play is expected to go back to the first panel and leave SettingsSet
            // false.
            Input.Tap(KeyCode.Escape);
            Frames();
            Assert.True(menu.FirstP.activeSelf);
            Assert.False(menu.SecondP.activeSelf || menu.SettingsSet);
            play.onClick.Invoke();
            start.onClick.Invoke();
            // The second Start click must not begin another load; the final load count of 1 proves
            // it.
            start.onClick.Invoke();
            Assert.False(Cursor.visible || menu.SettingsSet);
            // Starting with the Slendrina option on saves SlendrinaEnemy as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("SlendrinaEnemy"));
            // At 3.4 seconds the menu scene is still active; by 3.6 seconds the game scene has
            // replaced it.
            Seconds(3.4f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Seconds(0.2f);
            Assert.Equal("Scene", SceneManager.GetActiveScene().name);
            Seconds(4f);
            SceneManager.sceneLoaded -= counted;
            Assert.Equal(1, loads);
            // Loading the game scene destroys the menu, which Unity's == reports as null.
            Assert.True(menu == null);
            NoErrors();
        }

        /// <summary>The Robot and SP toggles hold for the game they start and are off again at the next menu start.</summary>
        [Fact]
        public void TheRobotAndEffectsTogglesActInTheGameTheyStartOnly()
        {
            // Session 0 switches both toggles on; session 1 checks that the next menu starts with
            // them off and the game shows the old robot design.
            for (int session = 0; session < 2; session++)
            {
                Engine.Reset();
                var menu = Make<MainMenu>("MainMenu");
                menu.Robot = Make<Toggle>("Option_Robot");
                menu.SP = Make<Toggle>("Option_SP");
                Frames();
                Assert.False(menu.Robot.isOn || menu.SP.isOn);
                if (session == 0) menu.Robot.isOn = menu.SP.isOn = true;
                Play(menu);

                var robot = Make<GrannyRobot>("GrannyRobot");
                (robot.Design, robot.OldDesign, robot.CamGranny, robot.NavGrandpaRename) = (Off("RobotDesign"), Obj("OldDesign"), Obj("CamGranny"), Obj("NavGrandpa"));
                robot.NewPos1 = Obj("NewPos1").transform;
                robot.Granny = Off("Granny").AddComponent<AI_Granny>();
                (robot.Jump1, robot.ISee1) = (Make<AudioSource>("Jump"), Make<AudioSource>("ISee"));
                robot.NewIdle1 = new AnimationClip { name = "RobotIdle" };
                var effects = Make<SpecialEffectsManager>("SpecialEffects");
                (effects.Coffin1, effects.Coffin2, effects.MomEff, effects.ToiletEff) = (Off("Coffin1"), Off("Coffin2"), Off("MomEff"), Off("ToiletEff"));
                Frames();
                bool on = session == 0;
                Assert.Equal(on, robot.Design.activeSelf);
                Assert.Equal(!on, robot.OldDesign.activeSelf);
                // With the option on, the Granny camera is expected to be reparented under NewPos1
                // and the new idle clip to be given to the Granny AI.
                Assert.Equal(on, robot.CamGranny.transform.parent == robot.NewPos1);
                Assert.Equal(on, robot.Granny.Idle == robot.NewIdle1);
                // Coffin1, MomEff and ToiletEff are checked together; Coffin2 is wired but not
                // asserted.
                Assert.Equal(on, effects.Coffin1.activeSelf && effects.MomEff.activeSelf && effects.ToiletEff.activeSelf);
            }
            NoErrors();
        }

        /// <summary>LoadGame quits only when the game input manager is set but inactive or disabled; the quit button always quits.</summary>
        [Theory]
        [InlineData(0, false)]
        [InlineData(1, false)]
        [InlineData(2, true)]
        [InlineData(3, true)]
        public void LoadGameQuitsOnlyWithoutALiveInputManager(int input, bool quits)
        {
            var menu = Make<MainMenu>("MainMenu");
            if (input > 0) menu.GINPUT = Make<GameInputManager>("GameInputManager");
            if (input == 2) menu.GINPUT.gameObject.SetActive(false);
            if (input == 3) menu.GINPUT.enabled = false;
            Frames();
            // LoadGame is expected to quit only in cases 2 and 3; OnApplicationQuit then quits in
            // every case.
            menu.LoadGame();
            Assert.Equal(quits, Application.QuitCalled);
            menu.OnApplicationQuit();
            Assert.True(Application.QuitCalled);
            NoErrors();
        }
    }
}
