using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The part of the game scene the hunt needs, wired as the scene file would: a floor (top at
    /// y 0; the characters' pivots stand at y 1, see At), the player
    /// (tag Player, a CharacterController, CrouchHolder and MobileFPS), PlayerManage with
    /// PlayerStatus, Days, the EnemyController, Granny (AI_Granny, NavMeshAgent, her body trigger,
    /// eyes with a camera, a door ray) and, when asked, Grandpa. Prefab assets sit under an inactive
    /// holder so that only their clones live in the scene.
    /// </summary>
    internal sealed class House
    {
        public const int IgnoreRaycast = 2, DoorLayer = 9, GrannyLayer = 13;
        public readonly GameObject Prefabs, Player, PlayerCam;
        public readonly PlayerStatus Status;
        public readonly Days Days;
        public readonly EnemyController EC;
        public readonly AI_Granny Granny;
        public readonly Eyes_Granny GrannyEyes;
        public readonly AI_Grandpa Grandpa;
        public readonly Eyes_Grandpa GrandpaEyes;
        public readonly TMP_Text GrannyGone, GrandpaGone;
        public readonly PickRay Ray;
        readonly FollowHand Hand;
        readonly Canvas Canvas;
        readonly AI_Slendrina Slendrina;

        public House(Vector3 player, Vector3 granny, Vector3? grandpa = null)
        {
            Prefabs = new GameObject("Prefabs");
            Prefabs.SetActive(false);
            Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), tag: "golv");

            Player = new GameObject("Player") { tag = "Player" };
            Player.transform.position = player;
            Player.AddComponent<CharacterController>().radius = 0.4f;
            Player.AddComponent<CrouchHolder>();
            Player.AddComponent<FallingHolder>();
            var cam = PlayerCam = new GameObject("PlayerCamera");
            cam.transform.SetParent(Player.transform, false);
            cam.transform.localPosition = new Vector3(0, 0.7f, 0);
            var fps = Player.AddComponent<MobileFPS>();
            fps.playerCamera = cam.transform;
            fps.CameraAnim = cam.AddComponent<Animation>();
            fps.enabled = false; // walking is G2's; here the test moves the player

            Status = new GameObject("PlayerManage").AddComponent<PlayerStatus>();
            Status.Player = Player;
            Ray = cam.AddComponent<PickRay>();
            Ray.Player = Player; Ray.PlayerStatus = Status; Status.PickRay = Ray;
            Ray.T_HighlightItem = new GameObject("T_HighlightItem");
            Ray.MainInteract = KeyCode.E; Ray.DropKey = KeyCode.G; Ray.ShootKey = KeyCode.Mouse0;
            Hand = new GameObject("Hand").AddComponent<FollowHand>();
            Hand.Head = cam;
            Canvas = new GameObject("Canvas").AddComponent<Canvas>();
            Slendrina = new GameObject("Slendrina").AddComponent<AI_Slendrina>();
            Slendrina.gameObject.SetActive(false); // her option is off

            Days = new GameObject("Days").AddComponent<Days>();
            EC = new GameObject("EnemyController").AddComponent<EnemyController>();
            Days.Player = Player; Days.EC = Status.EC = EC; Status.Days = Days;
            EC.GrannyGoneText = GrannyGone = Text("GrannyGoneText");
            EC.GrandpaGoneText = GrandpaGone = Text("GrandpaGoneText");

            Granny = Enemy<AI_Granny, Eyes_Granny>("Granny", "granny", granny, new Vector3(12, 0, 0), out GrannyEyes);
            EC.Granny = Status.Granny = Granny.gameObject; Status.EyesGranny = GrannyEyes;
            if (grandpa.HasValue)
            {
                PlayerPrefs.SetInt("Grandpa", 1);
                Grandpa = Enemy<AI_Grandpa, Eyes_Grandpa>("Grandpa", "granpa", grandpa.Value, new Vector3(0, 0, 12), out GrandpaEyes);
                Grandpa.NoiseObjectTag = "noiseobiect";
                Grandpa.Ally = Granny; Granny.Ally = Grandpa;
                EC.Grandpa = Status.Grandpa = Grandpa.gameObject; Status.EyesGrandpa = GrandpaEyes;
                EC.GrandpaStuff = new GameObject("Grandpa-Stuff");
                return;
            }
            // The hide checks read both enemies' eyes, so the scene always holds Grandpa's.
            GrandpaEyes = new GameObject("GrandpaEyesIdle").AddComponent<Eyes_Grandpa>();
            GrandpaEyes.AI = new GameObject("GrandpaIdle").AddComponent<AI_Grandpa>();
            GrandpaEyes.AI.EnemyVision = GrandpaEyes; GrandpaEyes.AI.Player = Player.transform;
            GrandpaEyes.AI.gameObject.SetActive(false);
        }

        /// <summary>An enemy: body trigger, NavMeshAgent, the AI, eyes with a camera, a door ray,
        /// clips and two waypoints either side along the given offset. AI_Granny and AI_Grandpa
        /// (and their eyes) carry the same field names, so one wiring serves both.</summary>
        T Enemy<T, TEyes>(string name, string tag, Vector3 at, Vector3 patrol, out TEyes eyes) where T : Component where TEyes : Component
        {
            var go = new GameObject(name) { tag = tag, layer = GrannyLayer };
            go.transform.position = at;
            var body = go.AddComponent<CapsuleCollider>();
            body.isTrigger = true; body.radius = 0.5f;
            var agent = go.AddComponent<NavMeshAgent>();
            agent.stoppingDistance = 1.2f;
            dynamic ai = go.AddComponent<T>();
            var e = new GameObject(name + "Eyes");
            e.transform.SetParent(go.transform, false);
            e.transform.localPosition = new Vector3(0, 0.6f, 0);
            dynamic sight = eyes = e.AddComponent<TEyes>();
            sight.CameraView = e.AddComponent<Camera>(); sight.AI = ai; sight.Player = Player; sight.PlayerStatus = Status;
            ai.OpenDoorRay = new GameObject("DoorRay").transform;
            ai.OpenDoorRay.SetParent(go.transform, false);
            ai.OpenDoorRay.localPosition = new Vector3(0, 0, 0.3f);
            ai.LayerEx = (LayerMask)(1 << DoorLayer);
            ai.Agent = agent; ai.Player = Player.transform; ai.PlayerStatus = Status; ai.EC = EC; ai.EnemyVision = sight;
            var anim = go.AddComponent<Animation>();
            string[] names = { "Idle", "WalkAnim", "JumpscarePlayer", "UnderBed", "Tranquilized", "Search", "Pepper", "Frozen" };
            for (int i = 0; i < names.Length; i++)
            {
                var clip = new AnimationClip { name = names[i], length = 1f, wrapMode = i < 2 ? WrapMode.Loop : WrapMode.Once };
                anim.AddClip(clip, names[i]);
                typeof(T).GetField(names[i]).SetValue(ai, clip);
            }
            ai.Anim = anim;
            ai.Waypoints = new List<Transform> { Point(name + "Nav1", at + patrol), Point(name + "Nav2", at - patrol) };
            return (T)ai;
        }

        static TMP_Text Text(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<TextMeshProUGUI>();
        }

        /// <summary>A point of the floor plan: characters' pivots stand 1 unit above the floor.</summary>
        public static Vector3 At(float x, float z) => new Vector3(x, 1, z);

        public static Transform Point(string name, Vector3 at)
        {
            var t = new GameObject(name).transform;
            t.position = at;
            return t;
        }

        /// <summary>A bed's or coffin's hide trigger (3 x 3 around the spot, on Ignore Raycast as
        /// trigger zones are), with its button, cameras and sound. The AIs pull the player out of
        /// CoffinHide1 for the attic coffin (Coffin 2) and CoffinHide2 for the backyard one.</summary>
        public T Hideout<T>(int number, Vector3 at) where T : MonoBehaviour
        {
            string name = typeof(T).Name + number;
            dynamic spot = Box(name, at, new Vector3(3, 2, 3), IgnoreRaycast, true).AddComponent<T>();
            if (spot is BedHide) spot.Bed = number; else { spot.Coffin = number; spot.CoffinDoor = new GameObject(name + "Lid"); }
            spot.PlayerStatus = Status; spot.StatusPL = Status; spot.Player = Player;
            spot.PlayerNewPos = Point(name + "Inside", at);
            spot.ButtonSprite = new GameObject(name + "Button").AddComponent<Image>();
            spot.Audio = spot.gameObject.AddComponent<AudioSource>();
            spot.OriginalCam = PlayerCam; spot.CamHand = new GameObject(name + "Hand");
            spot.CamInside = new GameObject(name + "Cam");
            spot.CamInside.SetActive(false);
            spot.Handheld = Hand; spot.Canvas = Canvas; spot.RayP = Ray; spot.AISlendrina = Slendrina;
            spot.GrannyEye = GrannyEyes; spot.GrandpaEye = GrandpaEyes;
            typeof(PlayerStatus).GetField(spot is BedHide ? "BedHide" + number : "CoffinHide" + (3 - number)).SetValue(Status, spot);
            return (T)spot;
        }

        /// <summary>The hide key (R) pressed and let go: BedHide and CoffinHide act on its release.</summary>
        public static void PressR()
        {
            Input.Tap(KeyCode.R);
            Engine.Step();
            Engine.Step();
        }

        /// <summary>A prefab asset: an object under the inactive holder.</summary>
        public GameObject Prefab(string name, string tag = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent(Prefabs.transform, false);
            if (tag != null) go.tag = tag;
            return go;
        }

        /// <summary>A box collider object (wall, door, trigger).</summary>
        public static GameObject Box(string name, Vector3 at, Vector3 size, int layer = 0, bool trigger = false, string tag = null)
        {
            var go = new GameObject(name) { layer = layer };
            if (tag != null) go.tag = tag;
            go.transform.position = at;
            var b = go.AddComponent<BoxCollider>();
            b.size = size; b.isTrigger = trigger;
            return go;
        }

        /// <summary>Day 1 as Days starts it: 17.5 s of the day's opening, then the enemies spawn.</summary>
        public void StartDay() => Engine.Run(17.6f);

        /// <summary>Runs frames until the condition holds (at most the given seconds); false if it never did.</summary>
        public static bool Until(System.Func<bool> condition, float seconds)
        {
            for (int i = 0; i < seconds / Engine.FrameTime; i++)
            {
                if (condition()) return true;
                Engine.Step();
            }
            return condition();
        }

        /// <summary>The player walks to a point at 4 units a second (the CharacterController's part).</summary>
        public void Walk(Vector3 to)
        {
            while ((Player.transform.position - to).magnitude > 0.01f)
            {
                Player.transform.position = Vector3.MoveTowards(Player.transform.position, to, 4f * Engine.FrameTime);
                Engine.Step();
            }
        }
    }

    public class G7HuntTests : World
    {
        [Fact]
        public void Granny_follows_a_dropped_noise_through_a_door_then_sees_chases_and_catches_the_player()
        {
            PlayerPrefs.SetInt("Diff", 1);
            PlayerPrefs.SetInt("Granny", 1);
            var h = new House(player: House.At(6, 12), granny: House.At(0, 0));
            House.Box("Wall", new Vector3(4, 1.5f, 12), new Vector3(0.5f, 3, 10));
            var door = House.Box("Innerdoor", new Vector3(0, 1, 4), new Vector3(3, 2, 0.2f), House.DoorLayer);
            var doorAnim = door.AddComponent<AnimatedStuff>();
            doorAnim.ClosedName = "Innerdoor"; doorAnim.OpenName = "InnerdoorOpen";
            var noise = h.Prefab("NoiseGranny", "noiseobject");
            var vase = new GameObject("Vase");
            vase.transform.position = new Vector3(0, 5, 9);
            var sound = House.Box("VaseSound", vase.transform.position, new Vector3(0.3f, 2.1f, 0.3f), trigger: true); // reaches the floor from pivot height
            sound.transform.SetParent(vase.transform, true);
            sound.AddComponent<SoundTrigger>().NoiseOBJ_Granny = noise;

            h.StartDay();
            Assert.True(h.Granny.gameObject.activeSelf);
            Assert.True(h.Granny.IsWalking);

            vase.transform.position = House.At(0, 9); // it lands on the floor
            Engine.Run(0.1f);
            Assert.True(h.Granny.IsFollowingSound);
            Engine.Run(6f);
            Assert.Equal("InnerdoorOpen", door.name);
            Assert.True(h.Granny.IsSearching);
            Assert.True(h.Granny.transform.position.z > 6f);

            h.Walk(House.At(0, 14));
            Assert.True(h.Granny.IsChasing);
            Engine.Run(4f);
            Assert.True(h.Granny.CaughtPlayer);
            Assert.True(h.Status.Killed);
            Assert.False(h.Player.activeSelf);
            NoErrors();
        }

        [Theory]
        [InlineData(0, 25f, false, 0f)]
        [InlineData(1, 25f, true, 3.8f)]
        [InlineData(3, 25f, true, 8.5f)]
        [InlineData(4, 45f, false, 0f)]
        [InlineData(5, 45f, true, 14f)]
        public void Difficulty_sets_how_far_Granny_sees_and_how_fast_she_runs(int diff, float distance, bool seen, float runSpeed)
        {
            PlayerPrefs.SetInt("Diff", diff);
            var h = new House(player: House.At(0, distance), granny: House.At(0, 0));
            h.StartDay();
            Engine.Run(0.2f);
            Assert.Equal(seen, h.Granny.IsChasing);
            if (seen) Assert.Equal(runSpeed, h.Granny.Agent.speed);
            NoErrors();
        }

        [Fact]
        public void Grandpa_hears_his_own_noise_and_his_catch_stands_Granny_down()
        {
            PlayerPrefs.SetInt("Diff", 1);
            var h = new House(player: House.At(-6, -10), granny: House.At(-20, 0), grandpa: House.At(10, 0));
            House.Box("Wall", new Vector3(0, 1.5f, -7), new Vector3(60, 3, 0.5f));
            var sound = House.Box("CupSound", new Vector3(0, 4, 0), new Vector3(0.3f, 2.1f, 0.3f), trigger: true);
            var st = sound.AddComponent<SoundTrigger>();
            st.NoiseOBJ_Granny = h.Prefab("NoiseGranny", "noiseobject");
            st.NoiseOBJ_Grandpa = h.Prefab("NoiseGrandpa", "noiseobiect");
            st.AlertsGrandpa = true;
            h.StartDay();
            Assert.True(h.Grandpa.gameObject.activeSelf);

            sound.transform.position = House.At(0, 0);
            Engine.Run(0.1f);
            Assert.True(h.Granny.IsFollowingSound);
            Assert.True(h.Grandpa.IsFollowingSound);
            Engine.Run(3f);
            Assert.True(h.Grandpa.IsSearching);

            h.Walk(House.At(-6, -3));
            Engine.Run(4f);
            Assert.True(h.Grandpa.CaughtPlayer);
            Assert.True(h.Status.LookAtGrandpa);
            Assert.True(h.Granny.CaughtPlayer); // StopAI: she stands still through his catch
            Assert.False(h.Granny.Agent.enabled);
            NoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void A_chase_ends_once_the_player_has_run_out_of_sight_range(bool grandpa)
        {
            PlayerPrefs.SetInt("Diff", 0);
            PlayerPrefs.SetInt("Granny", grandpa ? 0 : 1);
            var h = grandpa ? new House(House.At(0, 20), House.At(-40, -40), House.At(0, 0)) : new House(House.At(0, 20), House.At(0, 0));
            dynamic ai = grandpa ? h.Grandpa : h.Granny;
            h.StartDay();
            Engine.Run(0.2f);
            Assert.True(ai.IsChasing);

            h.Walk(House.At(0, 48)); // faster than the enemy's 2.5 a second, soon past a sight of about 22 units
            Assert.True(House.Until(() => !ai.IsChasing, 2f));
            Assert.False(h.Status.Killed);
            NoErrors();
        }

        [Fact]
        public void A_creaking_floorboard_the_player_steps_on_draws_Granny()
        {
            PlayerPrefs.SetInt("Diff", 1);
            PlayerPrefs.SetInt("Granny", 1);
            var h = new House(player: House.At(6, 11), granny: House.At(0, 0));
            House.Box("Wall", new Vector3(4, 1.5f, 10), new Vector3(0.5f, 3, 20));
            House.Box("Floorboard", new Vector3(6, 0.5f, 9), new Vector3(1, 1, 1), trigger: true).AddComponent<TriggerCreakNoise>().NoiseObj = h.Prefab("NoiseGranny", "noiseobject");

            h.StartDay();
            h.Walk(House.At(6, 9));
            Assert.NotNull(GameObject.Find("NoiseGranny(Clone)"));
            Assert.True(h.Granny.IsFollowingSound);
            NoErrors();
        }
    }
}
