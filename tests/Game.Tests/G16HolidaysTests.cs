/*
 * Tests how the saved Holiday value dresses the level and how the holiday creatures behave. A test
 * writes the Holiday preference, then BuildHolidayDressing wires the spider setup, the hats and
 * the colour grade to named placeholder objects. Each object made through Holiday goes into a list
 * in the order it was made, so a test can read which ones each holiday turns on. The creature
 * tests build one creature each, seed Random for repeatable paths and check it over simulated
 * frames and seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

namespace Game.Tests
{
    /// <summary>G16: the saved holiday dresses the level, and its side creatures (the Easter bunny, the pumpkins, the teddy hunt) do their part.</summary>
    public class G16HolidaysTests : SceneParts
    {
        /// <summary>
        /// Kept in creation order; the expected strings name the active objects in this order, so
        /// reordering the Holiday calls changes every expected string.
        /// </summary>
        readonly List<GameObject> shown = new List<GameObject>();
        HalloweenMomSetup mom;
        HalloweenHats hats;
        HalloweenColorGrade grade;

        /// <summary>
        /// Objects start inactive unless asked otherwise, so only what the holiday turns on shows
        /// up as active.
        /// </summary>
        GameObject Holiday(string name, bool active = false)
        {
            var go = Obj(name);
            go.SetActive(active);
            shown.Add(go);
            return go;
        }

        /// <summary>The holiday dressing the scene holds: the spider's and the teddy's holiday parts, the hats and the colour grade.</summary>
        void BuildHolidayDressing()
        {
            mom = Make<HalloweenMomSetup>("HalloweenMomSetup");
            mom.AI = Make<AI_MomSpider>("MomSpider"); mom.AI.enabled = false;
            mom.SEM = Make<SpecialEffectsManager>("SEM"); mom.SEM.enabled = false;
            mom.Ts = new Texture_Changing[0];
            // CA is the one object made active; the expected strings show it staying on only for
            // holidays 0 and 2.
            mom.CA = Holiday("CA", true);
            mom.HalloweenWebs = Holiday("HalloweenWebs"); mom.Easter = Holiday("Easter"); mom.June = Holiday("June");
            mom.Valentines = Holiday("Valentines"); mom.March = Holiday("March");
            // These are made with Obj, not Holiday, so they stay out of the list and the holiday
            // test never checks them.
            mom.September = Obj("September"); mom.Presents = Obj("Presents"); mom.EasterEggs = Obj("EasterEggs"); mom.GrandpaGingerBread = Obj("Gingerbread");

            hats = Make<HalloweenHats>("Hats");
            // The Santa hat is a renderer, not an object to show, so the test reads its enabled
            // flag and adds SantaHat at the end of the string.
            hats.DisRenderer = Make<MeshRenderer>("SantaHat");
            hats.HalloweenObject = Holiday("WitchHat"); hats.MarchObject = Holiday("LeprechaunHat"); hats.BeachObject = Holiday("SunHat");
            hats.ValentineObject = Holiday("HeartHat"); hats.EasterObject = Holiday("BunnyEars");

            grade = Make<HalloweenColorGrade>("ColorGrade");
            grade.PostExposureEV_Normal = 0.1f; grade.PostExposureEV_HA = 0.2f; grade.PostExposureEV_CH = 0.3f;
            // Each call builds a separate profile with a ColorGrading setting, so the three
            // profiles can be checked one by one.
            PostProcessProfile Graded() { var p = new PostProcessProfile(); p.AddSettings<ColorGrading>(); return p; }
            grade.Profile = Graded(); grade.Profile2 = Graded(); grade.Profile3 = Graded();
            grade.TSlendrina = Make<Texture_Changing>("Slendrina"); grade.TSlendrina.Material = new Material((Shader)null);
            grade.TCWalls = Make<Texture_Changing>("Walls"); grade.TCWalls.Material = new Material((Shader)null);
            // The three material fields share one material, and the bat carries it twice.
            grade.SlendrinaM = grade.TeddyM = grade.TeddyM2 = new Material((Shader)null);
            grade.BatBloody = Make<MeshRenderer>("Bat"); grade.BatBloody.materials = new[] { grade.TeddyM, grade.TeddyM };
            grade.CandyCane = Make<MeshRenderer>("CandyCane");
            grade.MusicNormal = Holiday("MusicNormal"); grade.MusicHalloween = Holiday("MusicHalloween"); grade.MusicChristmas = Holiday("MusicChristmas");
            grade.Teddy_Elf = Holiday("TeddyElf"); grade.Teddy_Summer = Holiday("TeddySummer"); grade.Teddy_Lepre = Holiday("TeddyLepre");
            grade.Teddy_Valentine = Holiday("TeddyValentine"); grade.Teddy_Ears = Holiday("TeddyEars");
            grade.LilSanta = Holiday("LilSanta"); grade.JollyDecoUI = Holiday("JollyDeco");
            grade.grandpaPrideAccessories = new[] { Holiday("PrideScarf") };
        }

        /// <summary>What each "Holiday" value shows: 1 Halloween, 2 Christmas, 3 Valentine's, 4 St Patrick's, 5 Easter, 6 Pride, 7 summer.
        /// Halloween and Christmas also have their own colour grade, written to all three profiles (G18).</summary>
        [Theory]
        [InlineData(0, "CA MusicNormal")]
        [InlineData(1, "HalloweenWebs WitchHat MusicHalloween")]
        [InlineData(2, "CA MusicChristmas TeddyElf LilSanta JollyDeco SantaHat")]
        [InlineData(3, "Valentines HeartHat MusicNormal TeddyValentine")]
        [InlineData(4, "March LeprechaunHat MusicNormal TeddyLepre")]
        [InlineData(5, "Easter BunnyEars MusicNormal TeddyEars")]
        [InlineData(6, "MusicNormal PrideScarf")]
        [InlineData(7, "June SunHat MusicNormal TeddySummer")]
        public void EachHolidayDressesTheLevel(int holiday, string expected)
        {
            // The preference is written before any component exists, so the holiday is already
            // saved when they start.
            PlayerPrefs.SetInt("Holiday", holiday);
            BuildHolidayDressing();
            Frames(2);
            // For holiday 2 the active names, plus SantaHat, read CA MusicChristmas TeddyElf
            // LilSanta JollyDeco SantaHat.
            var on = shown.Where(g => g.activeSelf).Select(g => g.name).ToList();
            if (hats.DisRenderer.enabled) on.Add("SantaHat");
            Assert.Equal(expected, string.Join(" ", on));
            // Halloween expects the HA exposure of 0.2, Christmas the CH exposure of 0.3, and
            // every other value the normal 0.1, in all three gradings.
            float exposure = holiday == 1 ? 0.2f : holiday == 2 ? 0.3f : 0.1f;
            Assert.All(new[] { grade.CG, grade.CG2, grade.CG3 }, cg => Assert.Equal(exposure, cg.postExposure.value));
            NoErrors();
        }

        [Fact]
        public void AtEaster_TheUndeadBunnyHopsOff_AndTheEggItLaysBouncesAway()
        {
            Random.InitState(5);
            // Easter is set so the Easter parent, under which the bunny is made, is active.
            PlayerPrefs.SetInt("Holiday", 5);
            BuildHolidayDressing();
            var bunny = Make<UndeadBunny>("UndeadBunny", new Vector3(0, 0, 0), parent: mom.Easter.transform);
            bunny.agent = bunny.gameObject.AddComponent<NavMeshAgent>();
            bunny.anim = Clips(bunny.gameObject.AddComponent<Animation>(), 1, "IdleBunny", "HopBunny");
            bunny.idle = true; bunny.changeEgg = 100; bunny.scale = new Vector3(0.4f, 0.4f, 0.4f);
            // The egg child is a template: it is deactivated below, and the laid egg is a separate
            // object named eggSpawned.
            var template = bunny.egg = Child("Egg", bunny.transform, new Vector3(0, 0.3f, 0));
            template.AddComponent<Rigidbody>().isKinematic = true;
            var eggLogic = template.AddComponent<EasterEgg>();
            eggLogic.LaunchBumpForce = 4;
            template.SetActive(false);

            Frames(2);
            Assert.True(mom.Easter.activeSelf);
            // The hop starts between 4.4 and 4.6 s; the two checks bracket that moment.
            Seconds(4.4f);
            Assert.False(bunny.anim.IsPlaying("HopBunny"));
            Seconds(0.2f);
            Assert.True(bunny.anim.IsPlaying("HopBunny"));
            bunny.RandomWaypoint();   // the HopBunny clip's event
            Seconds(0.5f);
            Assert.NotEqual(Vector3.zero, bunny.transform.position);
            var laid = GameObject.Find("eggSpawned");
            Assert.NotNull(laid);
            // The laid egg takes the bunny's 0.4 scale and bounces off at more than 1.5 units a
            // second.
            Assert.Equal(bunny.scale, laid.transform.localScale);
            var body = laid.GetComponent<Rigidbody>();
            Assert.True(laid.GetComponent<EasterEgg>().BumpingOn && !body.isKinematic && body.linearVelocity.magnitude > 1.5f);
            // The template stays inactive, not bumping, and at scale one, so only the copy
            // changes.
            Assert.False(template.activeSelf || eggLogic.BumpingOn);
            Assert.Equal(Vector3.one, template.transform.localScale);
            NoErrors();
        }

        /// <summary>A pumpkin touched by the player is thrown; after its hits it stands up and patrols, and a new touch throws it again.</summary>
        [Fact]
        public void APumpkinIsThrownByATouch_AndOnceRecoveredCanBeThrownAgain()
        {
            // The pumpkin starts kinematic; forceLaunch 6 sets the throw force and hitsNeeded 1
            // lets one hit end the throw.
            var pumpkin = Box<Pumpkin>("Pumpkin", Vector3.zero, Vector3.one);
            pumpkin.agent = pumpkin.gameObject.AddComponent<NavMeshAgent>();
            pumpkin.animPumpkin = Clips(pumpkin.gameObject.AddComponent<Animation>(), 1, "WalkPumpkin", "PumpkinIdleLaunch");
            var body = pumpkin.gameObject.AddComponent<Rigidbody>();
            body.isKinematic = true;
            (pumpkin.forceLaunch, pumpkin.hitsNeeded) = (6, 1);
            // The player waits 50 units off and is moved onto the pumpkin only to touch it.
            var player = Obj("Player", new Vector3(50, 0, 0), "Player").transform;
            player.gameObject.AddComponent<BoxCollider>();
            Frames(2);

            // Two rounds: the second shows that a pumpkin which has recovered can be thrown again.
            for (int touch = 0; touch < 2; touch++)
            {
                player.position = pumpkin.transform.position;
                Frames();
                // During the throw the agent is off and the body is dynamic, moving at more than
                // one unit a second.
                Assert.True(pumpkin.launched && !pumpkin.patrolling && !pumpkin.agent.enabled);
                Assert.True(!body.isKinematic && body.linearVelocity.magnitude > 1);
                Frames();   // its one hit, against the player
                player.position = new Vector3(50, 0, 0);
                Seconds(1);
                // Recovery puts everything back: patrolling, agent on, kinematic body and a
                // trigger collider ready for the next touch.
                Assert.True(pumpkin.patrolling && pumpkin.agent.enabled && body.isKinematic && pumpkin.GetComponent<Collider>().isTrigger);
            }
            NoErrors();
        }

        /// <summary>The Halloween skeleton barfs on a player in sight within 5.6 units; once his screen has cleared it barfs on him again when it sees him.</summary>
        [Fact]
        public void TheSkeletonBarfsOnThePlayer_AndAgainOnceHisScreenHasCleared()
        {
            // A fixed seed keeps the skeleton's random choices the same on every run.
            Random.InitState(2);
            // The player stands 3 units ahead, inside the 5.6-unit reach.
            var player = Walker(new Vector3(0, 1, 3)).transform;
            var sb = Make<SkeletonBarf>("Skeleton");
            sb.agent = sb.gameObject.AddComponent<NavMeshAgent>();
            sb.anim = Clips(sb.gameObject.AddComponent<Animation>(), 0, "BarfSkeletonIdle", "BarfSkeletonBarfing");
            sb.barfScreen = Make<UnityEngine.UI.Image>("BarfScreen");
            sb.barfEffect = Make<ParticleSystem>("BarfEffect");
            sb.barfEffect.gameObject.AddComponent<AudioSource>();
            sb.rayPoint = Child("RayPoint", sb.transform, new Vector3(0, 1.5f, 0)).transform;
            (sb.player, sb.layers, sb.patrolling) = (player, ~0, true);
            var skull = Box<SkullTrigger>("Skull", new Vector3(0, 1, 2), new Vector3(1, 1, 3));
            skull.transform.SetParent(sb.transform, true);
            (skull.sb, sb.collider) = (sb, skull.GetComponent<BoxCollider>());
            // The skull's collider starts disabled.
            sb.collider.enabled = false;

            Frames();
            Assert.True(sb.barfing && sb.barfEffect.isPlaying);
            Seconds(1);
            // A second later the skeleton is patrolling again and the barf screen is nearly opaque
            // and fading.
            Assert.True(sb.patrolling && sb.fadeBarf && sb.barfScreen.color.a > 0.9f);
            Seconds(9);
            // Nine seconds more and the fade is over, which lets the skeleton barf again.
            Assert.False(sb.fadeBarf);
            // He is placed 3 ahead of wherever the skeleton has patrolled to, so it can see him
            // again.
            player.position = sb.transform.position + new Vector3(0, 1, 3);
            Frames();
            Assert.True(sb.barfing && !sb.patrolling && sb.barfEffect.isPlaying);
            NoErrors();
        }

        /// <summary>The Pride energy ball dropping straight onto the floor bounces off at 16 to 60 units a second.</summary>
        [Fact]
        public void ThePrideEnergyBallBouncesOffTheFloorAtFullSpeed()
        {
            Random.InitState(7);
            // A 100x100 floor whose top face lies at y 0.
            Obj("Floor", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            var ball = Make<QueerEnergy>("QueerEnergy", new Vector3(0, 3, 0));
            ball.gameObject.AddComponent<SphereCollider>().radius = 0.25f;
            ball.rigid = ball.gameObject.AddComponent<Rigidbody>();
            ball.bumpEffect = Obj("Bump", new Vector3(0, -500, 0));
            // One frame at height 3 lets the ball start up before the test sets its fall.
            Frames();
            ball.rigid.linearVelocity = Vector3.down * 10;
            // At 0.2 the 0.25-radius sphere already overlaps the floor, so the bounce happens on
            // the next frame.
            ball.transform.position = new Vector3(0, 0.2f, 0);
            Frames();
            Assert.InRange(ball.rigid.linearVelocity.magnitude, 16f, 60f);
            Assert.NotNull(GameObject.Find("Bump(Clone)"));
            NoErrors();
        }

        /// <summary>
        /// Holding the teddy makes Granny and Grandpa angry, with red eyes and hunt music; after it
        /// is put down they calm about five seconds later and the music stops.
        /// </summary>
        [Fact]
        public void TeddyHunt_TheTaggedTeddyAngersGrannyAndGrandpa_UntilItIsPutDown()
        {
            var th = Make<TeddyHunt>("TeddyHunt");
            th.audioSource = Sound("HuntMusic");
            th.TeddyH = Obj("TeddyInHand"); th.TeddyH.SetActive(false);
            th.GrannyEyeM = Make<MeshRenderer>("GrannyEye"); th.GrandpaEyeM = Make<MeshRenderer>("GrandpaEye");
            th.GrannyEyesAngry = th.GrandpaEyesAngry = Color.red; th.GrannyEyesNormal = th.GrandpaEyesNormal = Color.white;
            // The AI and eye components are made disabled, so only TeddyHunt changes their anger
            // and chase flags.
            th.Granny = Make<AI_Granny>("Granny"); th.Granny.enabled = false;
            th.Granny.EnemyVision = th.Granny.gameObject.AddComponent<Eyes_Granny>(); th.Granny.EnemyVision.enabled = false;
            th.Grandpa = Make<AI_Grandpa>("Grandpa"); th.Grandpa.enabled = false;
            th.Grandpa.EnemyVision = th.Grandpa.gameObject.AddComponent<Eyes_Grandpa>(); th.Grandpa.EnemyVision.enabled = false;
            th.AI_Mom = Make<AI_MomSpider>("MomSpider"); th.AI_Mom.gameObject.SetActive(false);
            Frames(2);
            Assert.Equal(Color.white, th.GrannyEyeM.material.color);

            th.TeddyH.SetActive(true);
            Seconds(2);
            Assert.True(th.Granny.IsAngry && th.Grandpa.IsAngry);
            Assert.Equal(Color.red, th.GrandpaEyeM.material.color);
            Assert.True(th.audioSource.isPlaying && th.audioSource.volume >= 0.7f);
            // The test sets the chase flags itself, as the enemies would while hunting, to show
            // that calming clears them too.
            th.Granny.IsChasing = th.Grandpa.IsChasing = true;

            th.TeddyH.SetActive(false);
            // Still angry at 4.9 s after the drop and calm by 5.1 s, so the calm comes at about
            // five seconds.
            Seconds(4.9f);
            Assert.True(th.Granny.IsAngry);
            Seconds(0.2f);
            Assert.False(th.Granny.IsAngry || th.Grandpa.IsAngry || th.Granny.IsChasing || th.Grandpa.IsChasing);
            Assert.Equal(Color.white, th.GrannyEyeM.material.color);
            Seconds(2);
            Assert.False(th.audioSource.isPlaying);
            NoErrors();
        }
    }
}
