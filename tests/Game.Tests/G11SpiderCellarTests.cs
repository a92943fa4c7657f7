/*
 * Plays the mother spider's cellar through in frames and seconds. BuildCellar lays out the player,
 * the sleeping spider with her eyes and bone controller, the music manager, and the wake, exit and
 * entry triggers along z. WalkIn then steps the player through those triggers in order. The tests
 * go on from there to check her chase and meal, her giving up at long range, a freeze-trap stun,
 * and the chase ending with webs falling. The fields keep what BuildCellar made so the tests can
 * read it.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Actors.BoneControllers;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G11: the mother spider wakes as the player comes down to the spider cellar, chases, eats, is stunned, lays webs.</summary>
    public class G11SpiderCellarTests : SceneParts
    {
        GameObject player, momPlayer, mesh, web;
        PlayerStatus status;
        AI_MomSpider mom;
        Eyes_MomSpider eyes;
        Enter_SC sc;
        BGManager bg;

        /// <summary>The cellar: the player at z -10 walking toward +z (wake trigger at -5, exit at -3, entry at 0), the spider asleep at z 30.</summary>
        void BuildCellar(int diff)
        {
            PlayerPrefs.SetInt("Diff", diff);
            player = Obj("Player", new Vector3(0, 1, -10), "Player");
            player.AddComponent<CharacterController>();
            // Both start inactive. The tests expect the meal to turn MomPlayer on and entering the
            // cellar to turn MomMesh on.
            momPlayer = Obj("MomPlayer"); momPlayer.SetActive(false);
            mesh = Obj("MomMesh"); mesh.SetActive(false);
            status = Make<PlayerStatus>("PlayerStatus");
            status.Player = player; status.MomPlayer = momPlayer;
            bg = Make<BGManager>("BG");
            bg.HouseMusic = Sound("HouseMusic"); bg.CellarMusic = Sound("CellarMusic"); bg.ChaseMom = Sound("ChaseMom");
            bg.CellarMusic.gameObject.SetActive(false);

            var body = Obj("MomSpider", new Vector3(0, 0, 30), "spiderMom");
            // Turned 180° to face -z, toward the player's approach. She sits on layer 2, which the
            // eyes' LayerIgnore mask leaves out, so her own colliders don't block her sight.
            body.transform.rotation = Quaternion.Euler(0, 180, 0);
            body.layer = 2;
            // A trigger sphere 1.5 units around her middle. In the second flight the player is put
            // inside it to start a chase while she faces away.
            var near = body.AddComponent<SphereCollider>(); near.isTrigger = true; near.radius = 1.5f; near.center = Vector3.up;
            mom = body.AddComponent<AI_MomSpider>();
            mom.Agent = body.AddComponent<NavMeshAgent>(); mom.Anim = body.AddComponent<Animation>(); mom.Player = player.transform;
            mom.WalkAnim = new AnimationClip { name = "walk", length = 1, wrapMode = WrapMode.Loop };
            mom.Idle = new AnimationClip { name = "idle", length = 1, wrapMode = WrapMode.Loop };
            // The freeze test times her stun against this 4 s clip.
            mom.Stunned = new AnimationClip { name = "stunned", length = 4 };
            mom.EatPlayer = new AnimationClip { name = "eat", length = 10 };
            foreach (var c in new[] { mom.WalkAnim, mom.Idle, mom.Stunned, mom.EatPlayer }) mom.Anim.AddClip(c, c.name);
            // Both run points are one spot at z 20.
            mom.Run1 = mom.Run2 = Obj("Run", new Vector3(0, 0, 20)).transform;
            mom.Waypoints = new List<Transform> { Obj("W1", new Vector3(5, 0, 25)).transform, Obj("W2", new Vector3(-5, 0, 25)).transform };
            mom.BC = body.AddComponent<BoneController>();
            mom.PlayerHead = mom.PlayerHeadHand = mom.LookAtP = player.transform;
            mom.ScreenEffects = Make<ScreenEffects>("ScreenEffects"); mom.ScreenEffects.enabled = false;
            mom.TH = Make<TeddyHunt>("TeddyHunt"); mom.TH.enabled = false;
            mom.BG = bg; mom.HitScream = Sound("HitScream"); mom.MomEat = Sound("MomEat");
            mom.Mom = new Material((Shader)null);
            // The web is an inactive template; the web test counts every other WebLogic as a laid
            // web.
            web = Obj("Web"); web.AddComponent<WebLogic>(); web.SetActive(false);
            mom.Web = web; mom.WebSpawnP = body.transform;
            eyes = Child("Eyes", body.transform, Vector3.up).AddComponent<Eyes_MomSpider>();
            eyes.CameraView = eyes.gameObject.AddComponent<Camera>();
            eyes.Player = player; eyes.PlayerStatus = status; eyes.AI = mom; eyes.LayerIgnore = ~(1 << 2);
            eyes.ScreamSee = Obj("ScreamSee"); eyes.ScreamSee.AddComponent<AudioSource>(); eyes.ScreamSee.SetActive(false);
            mom.Eyes = eyes;
            // The body stays inactive until the wake trigger, which is given it as Mom, brings her
            // in.
            body.SetActive(false);

            // One 4×4×1 box size serves every trigger.
            var door = new Vector3(4, 4, 1);
            var wake = Box<MomActivation>("MomActivation", new Vector3(0, 1, -5), door, layer: 2);
            wake.Mom = body; wake.MomAppearS = Obj("MomAppear"); wake.MomAppearS.SetActive(false); wake.MusicCellar = bg.CellarMusic.gameObject;
            mom.SC = sc = Box<Enter_SC>("Enter_SC", new Vector3(0, 1, 0), door, layer: 2);
            sc.BG = bg; sc.MomMesh = mesh;
            sc.WaterSplash = sc.WS = Make<WaterSplash>("Splash"); sc.WS.enabled = false;
            sc.Mom1 = sc.Mom2 = sc.Mom3 = Sound("MomVoice");
            sc.EnemyEyes1 = Make<Eyes_Granny>("EyesGranny"); sc.EnemyEyes1.enabled = false;
            sc.EnemyEyes2 = Make<Eyes_Grandpa>("EyesGrandpa"); sc.EnemyEyes2.enabled = false;
            sc.HatChristmas = sc.HalloweenHat = sc.Glasses = sc.Lepra = sc.Valentines = sc.Bunny = Make<MeshRenderer>("Hat");
            sc.ExitSC1 = Box<Exit_SC>("Exit_SC", new Vector3(0, 1, -3), door, layer: 2);
            // The second exit sits off at x 20 so the walk never crosses it; the loop below points
            // each exit at the other.
            sc.ExitSC2 = Box<Exit_SC>("Exit_SC2", new Vector3(20, 1, -3), door, layer: 2);
            foreach (var (e, other) in new[] { (sc.ExitSC1, sc.ExitSC2), (sc.ExitSC2, sc.ExitSC1) })
            {
                e.BG = bg; e.EnterSC = sc; e.Other_ExitSC = other; e.MomMesh = mesh; e.AI = mom; e.WSplash = sc.WS;
                e.Mom1 = e.Mom2 = e.Mom3 = sc.Mom1;
                e.HatChristmas = e.HalloweenHat = e.Glasses = e.Lepra = e.Valentines = e.Bunny = sc.HatChristmas;
            }
            Frames(2);
        }

        /// <summary>The player walks past the wake trigger, through the exit and into the cellar, to z 2.</summary>
        void WalkIn()
        {
            // One frame per stop, in this order: the wake trigger at -5, the exit at -3, the entry
            // at 0, then inside at 2. The flee test moves back to -3 to leave.
            foreach (float z in new[] { -5f, -3f, 0f, 2f }) { player.transform.position = new Vector3(0, 1, z); Frames(); }
        }

        [Fact]
        public void PlayerComesDown_MomSeesChasesAndEatsHim_ThenPatrolsAgain()
        {
            BuildCellar(0);
            WalkIn();
            Assert.True(sc.Entered_SC && mesh.activeSelf && bg.InCellar);
            Seconds(1);
            Assert.True(eyes.ScreamSee.activeSelf && mom.IsChasing && bg.ChaseMom.isPlaying);
            // Allows up to 900 frames for her to reach and eat him.
            for (int i = 0; i < 900 && !mom.IsEating; i++) Frames();
            Assert.True(mom.IsEating && momPlayer.activeSelf && status.Killed);
            Assert.False(player.activeSelf);
            Seconds(19.5f);
            Assert.True(mom.IsWalking && bg.CellarMusic.gameObject.activeSelf);
            Assert.False(mom.IsEating || momPlayer.activeSelf);
            NoErrors();
        }

        /// <summary>Beyond her sight range (about 22 units on difficulty 0) but still in the cellar and in plain view, she gives up after 4 s.</summary>
        [Fact]
        public void PlayerGetsFarOutOfHerRangeInTheCellar_SheGivesUpAndPatrols()
        {
            BuildCellar(0);
            WalkIn();
            Seconds(1);
            Assert.True(mom.IsChasing);
            // x 60 is far past her roughly 22-unit range at difficulty 0. The 4.5 s wait gives her
            // 4 s give-up half a second of slack.
            player.transform.position = new Vector3(60, 1, 2);
            Seconds(4.5f);
            Assert.True(sc.Entered_SC && mom.IsWalking);
            Assert.False(mom.IsChasing || eyes.ScreamSee.activeSelf || status.Killed);
            NoErrors();
        }

        [Fact]
        public void FreezeTrapOnHerPath_StunsHerForTheStunClip_ThenTheChaseGoesOn()
        {
            BuildCellar(0);
            // On the straight between her at z 30 and the player at z 2.
            var trap = Box<Freezing>("FreezeTrap", new Vector3(1.5f, 0, 12), new Vector3(2, 1, 2));
            trap.Prepared = true;
            trap.FreezeTrap = Make<MeshRenderer>("TrapMesh"); trap.FreezeTrap.material = new Material((Shader)null);
            trap.FrozeEffect = Make<ParticleSystem>("Frost");
            trap.gameObject.AddComponent<AudioSource>();
            WalkIn();
            for (int i = 0; i < 600 && !mom.IsHit; i++) Frames();
            Assert.True(mom.IsHit && mom.HitScream.isPlaying);
            float z = mom.transform.position.z;
            // Worked timing: 3.5 s into the 4 s stunned clip she has not moved (to 2 decimals) and
            // is still hit. A second later the stun is over and she chases again. In the next 0.5
            // s she moves more than half a unit toward -z.
            Seconds(3.5f);
            Assert.Equal(z, mom.transform.position.z, 2);
            Assert.True(mom.IsHit);
            Seconds(1);
            Assert.False(mom.IsHit);
            Assert.True(mom.IsChasing);
            Seconds(0.5f);
            Assert.True(mom.transform.position.z < z - 0.5f);
            NoErrors();
        }

        /// <summary>Each flight lays three webs (at 2.5, 7 and 13 s) on difficulty 4 and up.</summary>
        [Theory]
        [InlineData(3, 0)]
        [InlineData(4, 3)]
        public void PlayerFleesUpTheStairs_ChaseStops_AndWebsFallOnHighDifficulties(int diff, int websPerFlight)
        {
            BuildCellar(diff);
            for (int flight = 1; flight <= 2; flight++)
            {
                WalkIn();
                Seconds(0.5f);
                // Back on her patrol she faces away; the player walks into her, which starts a chase.
                if (flight == 2) { player.transform.position = mom.transform.position + Vector3.up; Frames(2); }
                Assert.True(mom.IsChasing);
                // Stepping back to the exit at z -3 ends the chase in a single frame: house music
                // plays, her voice is muted and the cellar is left.
                player.transform.position = new Vector3(0, 1, -3);
                Frames();
                Assert.True(mom.IsWalking && bg.InHouse && sc.Mom1.mute);
                Assert.False(mom.IsChasing || sc.Entered_SC || mesh.activeSelf);
                // 14 s covers the webs at 2.5, 7 and 13 s.
                Seconds(14);
                // Webs add up over flights: on difficulty 4 there are 3 after the first flight and
                // 6 after the second. The true argument also finds the inactive template, so it is
                // left out of the count.
                Assert.Equal(websPerFlight * flight, Object.FindObjectsOfType<WebLogic>(true).Count(w => w.gameObject != web));
                Assert.False(mom.WebPregnant);
            }
            NoErrors();
        }
    }
}
