using System.Collections.Generic;
using System.Linq;
using com.ootii.Actors.BoneControllers;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G11: the mother spider wakes as the player comes down to the spider cellar, chases, eats, is stunned, lays webs.</summary>
    public class G11SpiderCellarTests : World
    {
        GameObject player, momPlayer, mesh, web;
        PlayerStatus status;
        AI_MomSpider mom;
        Eyes_MomSpider eyes;
        Enter_SC sc;
        Exit_SC exit;
        BGManager bg;

        static AudioSource Sound(string name, bool active = true)
        {
            var s = Make<AudioSource>(name);
            s.clip = new AudioClip { name = name, length = 3 };
            s.gameObject.SetActive(active);
            return s;
        }

        static T Trigger<T>(string name, Vector3 at, Vector3 size) where T : Component
        {
            var go = Obj(name, at);
            go.layer = 2;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true; box.size = size;
            return go.AddComponent<T>();
        }

        /// <summary>The cellar as the scene holds it: the player at z -10 walking toward +z, the spider asleep at z 30.</summary>
        void BuildCellar(int diff)
        {
            PlayerPrefs.SetInt("Diff", diff);
            player = Obj("Player", new Vector3(0, 1, -10), "Player");
            player.AddComponent<CharacterController>();
            momPlayer = Obj("MomPlayer"); momPlayer.SetActive(false);
            mesh = Obj("MomMesh"); mesh.SetActive(false);
            status = Make<PlayerStatus>("PlayerStatus");
            status.Player = player; status.MomPlayer = momPlayer;

            bg = Make<BGManager>("BG");
            bg.HouseMusic = Sound("HouseMusic"); bg.CellarMusic = Sound("CellarMusic", false); bg.ChaseMom = Sound("ChaseMom");
            var fx = Make<ScreenEffects>("ScreenEffects"); fx.enabled = false;
            var th = Make<TeddyHunt>("TeddyHunt"); th.enabled = false;

            var body = Obj("MomSpider", new Vector3(0, 0, 30), "spiderMom");
            body.transform.rotation = Quaternion.Euler(0, 180, 0);
            body.layer = 2;
            var near = body.AddComponent<SphereCollider>(); near.isTrigger = true; near.radius = 1.5f; near.center = new Vector3(0, 1, 0);
            var agent = body.AddComponent<NavMeshAgent>();
            var anim = body.AddComponent<Animation>();
            mom = body.AddComponent<AI_MomSpider>();
            mom.Agent = agent; mom.Anim = anim; mom.Player = player.transform;
            mom.WalkAnim = new AnimationClip { name = "walk", length = 1, wrapMode = WrapMode.Loop };
            mom.Idle = new AnimationClip { name = "idle", length = 1, wrapMode = WrapMode.Loop };
            mom.Stunned = new AnimationClip { name = "stunned", length = 4 };
            mom.EatPlayer = new AnimationClip { name = "eat", length = 10 };
            foreach (var c in new[] { mom.WalkAnim, mom.Idle, mom.Stunned, mom.EatPlayer }) anim.AddClip(c, c.name);
            mom.Run1 = mom.Run2 = Obj("Run", new Vector3(0, 0, 20)).transform;
            mom.Waypoints = new List<Transform> { Obj("W1", new Vector3(5, 0, 25)).transform, Obj("W2", new Vector3(-5, 0, 25)).transform };
            mom.BC = body.AddComponent<BoneController>();
            mom.PlayerHead = mom.PlayerHeadHand = mom.LookAtP = player.transform;
            mom.ScreenEffects = fx; mom.BG = bg; mom.TH = th;
            mom.HitScream = Sound("HitScream"); mom.MomEat = Sound("MomEat");
            mom.Mom = new Material((Shader)null);
            web = Obj("Web"); web.AddComponent<WebLogic>(); web.SetActive(false);
            mom.Web = web; mom.WebSpawnP = body.transform;

            var eyeGo = Obj("Eyes", new Vector3(0, 1, 30), parent: body.transform);
            eyeGo.transform.localPosition = new Vector3(0, 1, 0);
            eyes = eyeGo.AddComponent<Eyes_MomSpider>();
            eyes.CameraView = eyeGo.AddComponent<Camera>();
            eyes.Player = player; eyes.PlayerStatus = status; eyes.AI = mom;
            eyes.LayerIgnore = ~(1 << 2);
            eyes.ScreamSee = Obj("ScreamSee"); eyes.ScreamSee.AddComponent<AudioSource>(); eyes.ScreamSee.SetActive(false);
            mom.Eyes = eyes;
            body.SetActive(false);

            var wake = Trigger<MomActivation>("MomActivation", new Vector3(0, 1, -5), new Vector3(4, 4, 1));
            wake.Mom = body; wake.MomAppearS = Obj("MomAppear"); wake.MomAppearS.SetActive(false); wake.MusicCellar = bg.CellarMusic.gameObject;

            sc = Trigger<Enter_SC>("Enter_SC", new Vector3(0, 1, 0), new Vector3(4, 4, 1));
            mom.SC = sc;
            sc.BG = bg; sc.MomMesh = mesh;
            sc.WaterSplash = sc.WS = Make<WaterSplash>("Splash");
            sc.WaterSplash.enabled = false;
            sc.Mom1 = sc.Mom2 = sc.Mom3 = Sound("MomVoice");
            sc.EnemyEyes1 = Make<Eyes_Granny>("EyesGranny"); sc.EnemyEyes1.enabled = false;
            sc.EnemyEyes2 = Make<Eyes_Grandpa>("EyesGrandpa"); sc.EnemyEyes2.enabled = false;
            sc.HatChristmas = sc.HalloweenHat = sc.Glasses = sc.Lepra = sc.Valentines = sc.Bunny = Make<MeshRenderer>("Hat");

            exit = Trigger<Exit_SC>("Exit_SC", new Vector3(0, 1, -3), new Vector3(4, 4, 1));
            var exit2 = Trigger<Exit_SC>("Exit_SC2", new Vector3(20, 1, -3), new Vector3(4, 4, 1));
            foreach (var (e, other) in new[] { (exit, exit2), (exit2, exit) })
            {
                e.BG = bg; e.EnterSC = sc; e.Other_ExitSC = other; e.MomMesh = mesh; e.AI = mom; e.WSplash = sc.WS;
                e.Mom1 = e.Mom2 = e.Mom3 = sc.Mom1;
                e.HatChristmas = e.HalloweenHat = e.Glasses = e.Lepra = e.Valentines = e.Bunny = sc.HatChristmas;
            }
            sc.ExitSC1 = exit; sc.ExitSC2 = exit2;
            Frames(2);
        }

        /// <summary>The player walks past the wake trigger, through the exit and into the cellar, to z 2.</summary>
        void WalkIn()
        {
            foreach (float z in new[] { -5f, -3f, 0f, 2f }) { player.transform.position = new Vector3(0, 1, z); Frames(); }
        }

        [Fact]
        public void PlayerComesDown_MomSeesChasesAndEatsHim_ThenPatrolsAgain()
        {
            BuildCellar(0);
            WalkIn();
            Assert.True(sc.Entered_SC);
            Assert.True(mesh.activeSelf);
            Assert.True(bg.InCellar);
            Seconds(1);
            Assert.True(eyes.ScreamSee.activeSelf);
            Assert.True(mom.IsChasing);
            Assert.True(bg.ChaseMom.isPlaying);
            for (int i = 0; i < 900 && !mom.IsEating; i++) Frames();
            Assert.True(mom.IsEating);
            Assert.True(momPlayer.activeSelf);
            Assert.False(player.activeSelf);
            Assert.True(status.Killed);
            Seconds(19.5f);
            Assert.False(mom.IsEating);
            Assert.True(mom.IsWalking);
            Assert.False(momPlayer.activeSelf);
            Assert.True(bg.CellarMusic.gameObject.activeSelf);
            NoErrors();
        }

        [Fact]
        public void FreezeTrapOnHerPath_StunsHerForTheStunClip_ThenTheChaseGoesOn()
        {
            BuildCellar(0);
            var trap = Trigger<Freezing>("FreezeTrap", new Vector3(1.5f, 0, 12), new Vector3(2, 1, 2));
            trap.gameObject.layer = 0;
            trap.Prepared = true;
            trap.FreezeTrap = Make<MeshRenderer>("TrapMesh");
            trap.FreezeTrap.material = new Material((Shader)null);
            trap.FrozeEffect = Make<ParticleSystem>("Frost");
            trap.gameObject.AddComponent<AudioSource>();
            WalkIn();
            for (int i = 0; i < 600 && !mom.IsHit; i++) Frames();
            Assert.True(mom.IsHit);
            Assert.True(mom.HitScream.isPlaying);
            float z = mom.transform.position.z;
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

        [Fact]
        public void HitWhileEating_IsIgnored()
        {
            BuildCellar(0);
            mom.gameObject.SetActive(true);
            sc.Entered_SC = true;
            Frames();
            mom.ChaseAction();
            mom.MomCaughtPlayer();
            mom.HitMom();
            Assert.False(mom.IsHit);
            Assert.True(mom.IsEating);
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
                player.transform.position = new Vector3(0, 1, -3);
                Frames();
                Assert.False(mom.IsChasing);
                Assert.True(mom.IsWalking);
                Assert.False(sc.Entered_SC);
                Assert.False(mesh.activeSelf);
                Assert.True(bg.InHouse);
                Assert.True(sc.Mom1.mute);
                Seconds(14);
                Assert.Equal(websPerFlight * flight, Object.FindObjectsOfType<WebLogic>(true).Count(w => w.gameObject != web));
                Assert.False(mom.WebPregnant);
            }
            NoErrors();
        }

        [Fact]
        public void PlayerHidesFromHer_SheLosesSightAndGivesUp()
        {
            BuildCellar(0);
            WalkIn();
            Seconds(0.5f);
            Assert.True(eyes.Seeing);
            var hide = Trigger<HideMomLogic>("HideMom", new Vector3(0, 1, 2), new Vector3(2, 2, 2));
            hide.PlayerStatus = status;
            Seconds(1);
            Assert.True(status.HidingFromMom);
            Assert.False(eyes.Seeing);
            Assert.True(mom.IsChasing);
            Seconds(3.5f);
            Assert.False(mom.IsChasing);
            Assert.True(mom.IsWalking);
            Assert.False(eyes.ScreamSee.activeSelf);
            NoErrors();
        }
    }
}
