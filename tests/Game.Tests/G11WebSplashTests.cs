/*
 * Tests for the web trap and the cellar water splash, driven through the World helpers that build
 * objects, step frames or seconds and press keys. The two web tests share BuildWeb, which fills
 * the player, web, logic and fps fields, so each of those tests has to call it before stepping.
 * The test then moves the player into the web's trigger and holds or releases F, checking the pull
 * count and the InWeb flag. The splash test builds its own scene: one entry trigger and two exit
 * triggers, each exit linked to the other, all sharing one WaterSplash. It then teleports the
 * player between them one frame at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G11: the mother spider's web holds the player until torn; the cellar water
    /// splashes between entering and leaving the spider cellar.</summary>
    public class G11WebSplashTests : World
    {
        GameObject player, web;
        WebLogic logic;
        MobileFPS fps;

        /// <summary>The player looking along +z with the trap ray on the camera, and a web ahead.</summary>
        void BuildWeb()
        {
            player = Obj("Player", new Vector3(0, 0, -6), "Player");
            player.AddComponent<CharacterController>();
            fps = player.AddComponent<MobileFPS>();
            // Disabled so its Update never runs and the test can move the player by setting the
            // transform directly; InWeb stays readable.
            fps.enabled = false;
            player.AddComponent<FallingHolder>();
            var ray = Make<RayRemoveTraps>("PlayerCam", new Vector3(0, 1.6f, -6), parent: player.transform);
            ray.Player = player;
            ray.PlayerStatus = Make<PlayerStatus>("PlayerStatus");
            ray.FillBar = Make<Image>("FillBar");
            ray.TrapRemoval = Obj("TrapRemovalText");
            // ~0 has every bit set, so the trap ray's layer mask covers all layers.
            ray.LS = ~0;
            // The trigger box is centred at z 2 with depth 1, so it spans z 1.5 to 2.5 and x -1 to
            // 1.
            web = Obj("WebTrap", new Vector3(0, 1, 2));
            var box = web.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(2, 2, 1);
            logic = web.AddComponent<WebLogic>();
            logic.Anim = web.AddComponent<Animation>();
            logic.Tear = new AnimationClip { name = "Tear", length = 0.5f };
            logic.Anim.AddClip(logic.Tear, "Tear");
        }

        [Fact]
        public void TheWebHoldsThePlayerAndTearsAfterHeldPulls()
        {
            BuildWeb();
            // Two frames let the new components start before the player is moved.
            Frames(2);
            // At z 1.2, the CharacterController's default 0.5 radius reaches z 1.7, inside the
            // box's 1.5 to 2.5 span; z -6 is far outside it.
            player.transform.position = new Vector3(0, 0, 1.2f);
            Frames(1);
            Assert.True(fps.InWeb);

            Input.SetKey(KeyCode.F, true);
            // Holding F for 0.8 s is expected to count exactly two pulls.
            Seconds(0.8f);
            Assert.Equal(2, logic.Pulls);
            Input.SetKey(KeyCode.F, false);
            // A further second with F released must leave the count at 2 and the player still
            // held, so pulls only come while the key is down.
            Seconds(1);
            Assert.Equal(2, logic.Pulls);
            Assert.True(fps.InWeb);

            Input.SetKey(KeyCode.F, true);
            // Another 1.2 s of holding is expected to tear the web. Unity's overloaded == reports
            // a destroyed object as null.
            Seconds(1.2f);
            Assert.True(web == null);
            Assert.False(fps.InWeb);
            NoErrors();
        }

        [Fact]
        public void WalkingOutOfTheWebLetsGo()
        {
            BuildWeb();
            Frames(1);
            player.transform.position = new Vector3(0, 0, 1.2f);
            Frames(1);
            Assert.True(fps.InWeb);
            // Stepping back out of the trigger before any pull must free the player with the count
            // still at zero.
            player.transform.position = new Vector3(0, 0, -6);
            Frames(1);
            Assert.False(fps.InWeb);
            Assert.Equal(0, logic.Pulls);
            NoErrors();
        }

        /// <summary>
        /// Builds a 4 by 2 by 1 trigger box at the given spot and returns the component T added to
        /// it.
        /// </summary>
        static T Trigger<T>(string name, Vector3 position) where T : Component
        {
            var go = Obj(name, position);
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4, 2, 1);
            return go.AddComponent<T>();
        }

        [Fact]
        public void SplashesFollowThePlayerFromEnteringToLeavingTheCellar()
        {
            player = Obj("Player", new Vector3(0, 0, -5), "Player");
            player.AddComponent<CharacterController>();
            // The water sits at y -0.4; the asserts expect the splash to take the player's x and z
            // at this height.
            var water = Make<WaterSplash>("CellarWater", new Vector3(0, -0.4f, 0));
            water.Player = player.transform;
            water.Splash = Make<ParticleSystem>("Splash");
            var bg = Make<BGManager>("BGManager");
            // BGManager and AI_MomSpider are disabled so only their references are used, not their
            // own updates.
            bg.enabled = false;
            var mom = Make<AI_MomSpider>("MomSpider");
            mom.enabled = false;
            var momMesh = Obj("MomMesh");
            // Entry is at z 10, the first exit at the origin and the second exit off to the side
            // at x 20.
            var enter = Trigger<Enter_SC>("Enter_SC", new Vector3(0, 1, 10));
            var exit = Trigger<Exit_SC>("Exit_SC", new Vector3(0, 1, 0));
            var exit2 = Trigger<Exit_SC>("Exit_SC2", new Vector3(20, 1, 0));
            enter.BG = bg;
            enter.ExitSC1 = exit;
            enter.ExitSC2 = exit2;
            enter.MomMesh = momMesh;
            // One AudioSource fills all three sound slots.
            enter.Mom1 = enter.Mom2 = enter.Mom3 = Make<AudioSource>("MomSounds");
            enter.WaterSplash = enter.WS = water;
            enter.EnemyEyes1 = Make<Eyes_Granny>("EyesGranny");
            enter.EnemyEyes2 = Make<Eyes_Grandpa>("EyesGrandpa");
            foreach (var e in new[] { exit, exit2 })
            {
                e.BG = bg;
                e.EnterSC = enter;
                e.AI = mom;
                e.MomMesh = momMesh;
                e.Mom1 = e.Mom2 = e.Mom3 = enter.Mom1;
                e.WSplash = water;
                // One Renderer fills every hat slot on both exits.
                e.HatChristmas = e.HalloweenHat = e.Glasses = e.Lepra = e.Valentines = e.Bunny = Make<Renderer>("Hat");
            }
            exit.Other_ExitSC = exit2;
            exit2.Other_ExitSC = exit;
            Frames(2);
            Assert.False(water.Splash.isPlaying);

            player.transform.position = new Vector3(0, 0, 10);
            Frames(1);
            Assert.True(water.CanSplash);
            Assert.True(water.Splash.isPlaying);
            // Entering at (0, 0, 10) puts the splash at (0, -0.4, 10): the player's x and z with
            // the water's y.
            Assert.Equal(new Vector3(0, -0.4f, 10), water.Splash.transform.position);
            player.transform.position = new Vector3(1.5f, 0, 12);
            Frames(1);
            Assert.Equal(new Vector3(1.5f, -0.4f, 12), water.Splash.transform.position);

            // Reaching the exit at the origin must clear both CanSplash and the entry's Entered_SC
            // flag.
            player.transform.position = new Vector3(0, 0, 0);
            Frames(1);
            Assert.False(water.CanSplash);
            Assert.False(enter.Entered_SC);
            player.transform.position = new Vector3(0, 0, -5);
            Frames(1);
            // After leaving, the splash stays at the last point it followed, (1.5, -0.4, 12),
            // rather than tracking the player to z -5.
            Assert.Equal(new Vector3(1.5f, -0.4f, 12), water.Splash.transform.position);
            NoErrors();
        }
    }
}
