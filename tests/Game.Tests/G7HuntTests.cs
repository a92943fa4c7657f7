using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The part of the game scene the hunt needs, wired as the scene file would: a floor, the player
    /// (tag Player, a CharacterController, CrouchHolder and MobileFPS), PlayerManage with
    /// PlayerStatus, Days, the EnemyController, Granny (AI_Granny, NavMeshAgent, her body trigger,
    /// eyes with a camera, a door ray) and, when asked, Grandpa. Prefab assets sit under an inactive
    /// holder so that only their clones live in the scene.
    /// </summary>
    internal sealed class House
    {
        public const int DoorLayer = 9, GrannyLayer = 13;
        public readonly GameObject Prefabs, Player, Manage;
        public readonly PlayerStatus Status;
        public readonly CrouchHolder Crouch;
        public readonly Days Days;
        public readonly EnemyController EC;
        public readonly AI_Granny Granny;
        public readonly Eyes_Granny GrannyEyes;
        public readonly AI_Grandpa Grandpa;
        public readonly Eyes_Grandpa GrandpaEyes;
        public readonly TMP_Text GrannyGone, GrandpaGone;

        public House(Vector3 player, Vector3 granny, Vector3? grandpa = null)
        {
            Prefabs = new GameObject("Prefabs");
            Prefabs.SetActive(false);
            var floor = new GameObject("Floor") { tag = "golv" };
            floor.transform.position = new Vector3(0, -0.5f, 0);
            floor.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);

            Player = new GameObject("Player") { tag = "Player" };
            Player.transform.position = player;
            var body = Player.AddComponent<CharacterController>();
            body.center = new Vector3(0, 1, 0); body.radius = 0.4f;
            Crouch = Player.AddComponent<CrouchHolder>();
            var cam = new GameObject("PlayerCamera");
            cam.transform.SetParent(Player.transform, false);
            cam.transform.localPosition = new Vector3(0, 1.7f, 0);
            var fps = Player.AddComponent<MobileFPS>();
            fps.playerCamera = cam.transform;
            fps.CameraAnim = cam.AddComponent<Animation>();
            fps.enabled = false; // walking is G2's; here the test moves the player

            Manage = new GameObject("PlayerManage");
            Status = Manage.AddComponent<PlayerStatus>();
            Status.Player = Player;

            Days = new GameObject("Days").AddComponent<Days>();
            Days.Player = Player;
            EC = new GameObject("EnemyController").AddComponent<EnemyController>();
            Days.EC = EC;
            Status.Days = Days;
            Status.EC = EC;
            GrannyGone = Text("GrannyGoneText");
            GrandpaGone = Text("GrandpaGoneText");
            EC.GrannyGoneText = GrannyGone;
            EC.GrandpaGoneText = GrandpaGone;

            Granny = MakeEnemy<AI_Granny, Eyes_Granny>("Granny", "granny", granny, out GrannyEyes);
            Granny.Agent = Granny.GetComponent<NavMeshAgent>();
            Granny.Player = Player.transform; Granny.PlayerStatus = Status; Granny.EC = EC;
            Granny.EnemyVision = GrannyEyes; GrannyEyes.AI = Granny; GrannyEyes.Player = Player; GrannyEyes.PlayerStatus = Status;
            Granny.OpenDoorRay = Granny.transform.Find("DoorRay"); Granny.LayerEx = 1 << DoorLayer;
            Granny.Anim = Clips(Granny.gameObject, out var c);
            Granny.Idle = c[0]; Granny.WalkAnim = c[1]; Granny.JumpscarePlayer = c[2]; Granny.UnderBed = c[3];
            Granny.Tranquilized = c[4]; Granny.Search = c[5]; Granny.Pepper = c[6]; Granny.Frozen = c[7];
            Granny.Waypoints = new List<Transform> { Point("Nav2", granny + new Vector3(12, 0, 0)), Point("Nav3", granny + new Vector3(-12, 0, 0)) };
            EC.Granny = Granny.gameObject;
            Status.Granny = Granny.gameObject; Status.EyesGranny = GrannyEyes;

            if (grandpa.HasValue)
            {
                PlayerPrefs.SetInt("Grandpa", 1);
                Grandpa = MakeEnemy<AI_Grandpa, Eyes_Grandpa>("Grandpa", "granpa", grandpa.Value, out GrandpaEyes);
                Grandpa.Agent = Grandpa.GetComponent<NavMeshAgent>();
                Grandpa.Player = Player.transform; Grandpa.PlayerStatus = Status; Grandpa.EC = EC;
                Grandpa.EnemyVision = GrandpaEyes; GrandpaEyes.AI = Grandpa; GrandpaEyes.Player = Player; GrandpaEyes.PlayerStatus = Status;
                Grandpa.OpenDoorRay = Grandpa.transform.Find("DoorRay"); Grandpa.LayerEx = 1 << DoorLayer;
                Grandpa.NoiseObjectTag = "noiseobiect";
                Grandpa.Anim = Clips(Grandpa.gameObject, out var d);
                Grandpa.Idle = d[0]; Grandpa.WalkAnim = d[1]; Grandpa.JumpscarePlayer = d[2]; Grandpa.UnderBed = d[3];
                Grandpa.Tranquilized = d[4]; Grandpa.Search = d[5]; Grandpa.Pepper = d[6]; Grandpa.Frozen = d[7];
                Grandpa.Waypoints = new List<Transform> { Point("Nav4", grandpa.Value + new Vector3(0, 0, 12)), Point("Nav5", grandpa.Value + new Vector3(0, 0, -12)) };
                Grandpa.Ally = Granny; Granny.Ally = Grandpa;
                EC.Grandpa = Grandpa.gameObject; EC.GrandpaStuff = new GameObject("Grandpa-Stuff");
                Status.Grandpa = Grandpa.gameObject; Status.EyesGrandpa = GrandpaEyes;
            }
            else
            {
                // The enemies' hide checks read both eyes, so the scene always holds Grandpa's.
                GrandpaEyes = new GameObject("GrandpaEyesIdle").AddComponent<Eyes_Grandpa>();
                GrandpaEyes.AI = new GameObject("GrandpaIdle").AddComponent<AI_Grandpa>();
                GrandpaEyes.AI.EnemyVision = GrandpaEyes;
                GrandpaEyes.AI.gameObject.SetActive(false);
            }
        }

        static T MakeEnemy<T, TEyes>(string name, string tag, Vector3 at, out TEyes eyes) where T : Component where TEyes : Component
        {
            var go = new GameObject(name) { tag = tag, layer = GrannyLayer };
            go.transform.position = at;
            var body = go.AddComponent<CapsuleCollider>();
            body.isTrigger = true; body.center = new Vector3(0, 1, 0); body.radius = 0.5f;
            go.AddComponent<NavMeshAgent>();
            var ai = go.AddComponent<T>();
            var e = new GameObject(name + "Eyes");
            e.transform.SetParent(go.transform, false);
            e.transform.localPosition = new Vector3(0, 1.6f, 0.2f);
            e.AddComponent<Camera>();
            eyes = e.AddComponent<TEyes>();
            typeof(TEyes).GetField("CameraView").SetValue(eyes, e.GetComponent<Camera>());
            var ray = new GameObject("DoorRay");
            ray.transform.SetParent(go.transform, false);
            ray.transform.localPosition = new Vector3(0, 1, 0.3f);
            return ai;
        }

        static Animation Clips(GameObject on, out AnimationClip[] clips)
        {
            var anim = on.AddComponent<Animation>();
            string[] names = { "Idle", "Walk", "Jumpscare", "UnderBed", "Tranquilized", "Search", "Pepper", "Frozen" };
            clips = new AnimationClip[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                clips[i] = new AnimationClip { name = names[i], length = 1f, wrapMode = i < 2 ? WrapMode.Loop : WrapMode.Once };
                anim.AddClip(clips[i], names[i]);
            }
            return anim;
        }

        static TMP_Text Text(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<TextMeshProUGUI>();
        }

        public static Transform Point(string name, Vector3 at)
        {
            var t = new GameObject(name).transform;
            t.position = at;
            return t;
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
            var h = new House(player: new Vector3(6, 0, 12), granny: Vector3.zero);
            House.Box("Wall", new Vector3(4, 1.5f, 12), new Vector3(0.5f, 3, 10));
            var door = House.Box("Innerdoor", new Vector3(0, 1, 4), new Vector3(3, 2, 0.2f), House.DoorLayer);
            var doorAnim = door.AddComponent<AnimatedStuff>();
            doorAnim.ClosedName = "Innerdoor"; doorAnim.OpenName = "InnerdoorOpen";
            var noise = h.Prefab("NoiseGranny", "noiseobject");
            var vase = new GameObject("Vase");
            vase.transform.position = new Vector3(0, 5, 9);
            var sound = House.Box("VaseSound", vase.transform.position, new Vector3(0.3f, 0.3f, 0.3f), trigger: true);
            sound.transform.SetParent(vase.transform, true);
            sound.AddComponent<SoundTrigger>().NoiseOBJ_Granny = noise;

            h.StartDay();
            Assert.True(h.Granny.gameObject.activeSelf);
            Assert.True(h.Granny.IsWalking);

            vase.transform.position = new Vector3(0, 0, 9); // it lands on the floor
            Engine.Run(0.1f);
            Assert.True(h.Granny.IsFollowingSound);
            Engine.Run(6f);
            Assert.Equal("InnerdoorOpen", door.name);
            Assert.True(h.Granny.IsSearching);
            Assert.True(h.Granny.transform.position.z > 6f);

            h.Walk(new Vector3(0, 0, 14));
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
            var h = new House(player: new Vector3(0, 0, distance), granny: Vector3.zero);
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
            var h = new House(player: new Vector3(-6, 0, -10), granny: new Vector3(-20, 0, 0), grandpa: new Vector3(10, 0, 0));
            House.Box("Wall", new Vector3(0, 1.5f, -7), new Vector3(60, 3, 0.5f));
            var sound = House.Box("CupSound", new Vector3(0, 4, 0), new Vector3(0.3f, 0.3f, 0.3f), trigger: true);
            var st = sound.AddComponent<SoundTrigger>();
            st.NoiseOBJ_Granny = h.Prefab("NoiseGranny", "noiseobject");
            st.NoiseOBJ_Grandpa = h.Prefab("NoiseGrandpa", "noiseobiect");
            st.AlertsGrandpa = true;
            h.StartDay();
            Assert.True(h.Grandpa.gameObject.activeSelf);

            sound.transform.position = Vector3.zero;
            Engine.Run(0.1f);
            Assert.True(h.Granny.IsFollowingSound);
            Assert.True(h.Grandpa.IsFollowingSound);
            Engine.Run(3f);
            Assert.True(h.Grandpa.IsSearching);

            h.Walk(new Vector3(-6, 0, -3));
            Engine.Run(4f);
            Assert.True(h.Grandpa.CaughtPlayer);
            Assert.True(h.Status.LookAtGrandpa);
            Assert.True(h.Granny.CaughtPlayer); // StopAI: she stands still through his catch
            Assert.False(h.Granny.Agent.enabled);
            NoErrors();
        }
    }
}
