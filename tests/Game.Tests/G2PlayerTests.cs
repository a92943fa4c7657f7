using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>G2 Player: walking, looking, crouching, falling and its damage, footsteps and the
    /// run timer.</summary>
    public class G2PlayerTests : World
    {
        /// <summary>The player as the game scene holds it.</summary>
        public sealed class Body
        {
            public GameObject Player; public MobileFPS Fps; public FallingHolder Fall; public CrouchHolder Crouch;
            public FootStep Steps; public Transform Pivot, Cam; public KeyBindManage Keys;
        }

        /// <summary>The player standing with its feet at <paramref name="feet"/>: a CharacterController
        /// (height 2), MobileFPS, FallingHolder and CrouchHolder on one object tagged "Player" on the
        /// Ignore Raycast layer (so the ground probe at the feet sees the floor, not the player);
        /// a camera pivot (crouch and bad-landing clips) with the main camera under it (head-bob
        /// clips); the ground check at the feet; FootStep with its audio; and KeyBindManage giving
        /// the saved (or default) keys.</summary>
        public static Body BuildPlayer(Vector3 feet)
        {
            Paused.IsPaused = false;
            var b = new Body { Player = Obj("Player", feet + Vector3.up, "Player") };
            b.Player.layer = 2;
            var cc = b.Player.AddComponent<CharacterController>();
            b.Pivot = Obj("CamPivot", feet + Vector3.up * 1.7f, null, b.Player.transform).transform;
            var pivotAnim = b.Pivot.gameObject.AddComponent<Animation>();
            Clip(pivotAnim, "PlayerHukarSig", 0.4f); Clip(pivotAnim, "PlayerReserSig", 0.4f); Clip(pivotAnim, "playerLandBad", 1.5f);
            var cam = Obj("Camera", feet + Vector3.up * 1.7f, "MainCamera", b.Pivot);
            b.Cam = cam.transform;
            cam.AddComponent<Camera>();
            var bob = cam.AddComponent<Animation>();
            foreach (var n in new[] { "idle", "HeadBobAnimation", "HeadBobAnimation2", "HeadBobAnimation3" }) Clip(bob, n, 1f).wrapMode = WrapMode.Loop;
            var groundCheck = Obj("GroundCheck", feet + Vector3.up * 0.05f, null, b.Player.transform).transform;

            b.Steps = b.Player.AddComponent<FootStep>();
            b.Steps.FeetManager = b.Player.AddComponent<AudioSource>();
            b.Steps.W1 = b.Steps.W2 = b.Steps.W3 = b.Steps.W4 = b.Steps.W5 = new AudioClip { name = "WoodStep", length = 0.3f };
            b.Fps = b.Player.AddComponent<MobileFPS>();
            b.Fall = b.Player.AddComponent<FallingHolder>();
            b.Crouch = b.Player.AddComponent<CrouchHolder>();
            b.Fps.characterController = cc; b.Fps.playerCamera = b.Cam; b.Fps.CamPivot = b.Pivot; b.Fps.CameraAnim = bob;
            b.Fps.groundCheck = groundCheck; b.Fps.FallingHolder = b.Fall;
            b.Fall.ch = cc; b.Fall.FPS = b.Fps; b.Fall.playerAnimation = pivotAnim; b.Fall.Cam = b.Cam; b.Fall.CamPivot = b.Pivot;
            b.Crouch.controller = cc; b.Crouch.FPS2 = b.Fps; b.Crouch.HolderF = b.Fall; b.Crouch.StepsHold = b.Steps;
            b.Crouch.checkGround = groundCheck; b.Crouch.Anim = pivotAnim;
            b.Keys = Make<KeyBindManage>("KeyBinds");
            b.Keys.CrouchHolder = b.Crouch;
            return b;
        }

        static AnimationClip Clip(Animation a, string name, float length)
        {
            var c = new AnimationClip { name = name, length = length };
            a.AddClip(c, name);
            return c;
        }

        /// <summary>A floor slab with its top at height y, tagged as the game tags its surfaces.</summary>
        public static GameObject Floor(float y, float size = 20f, string tag = "golv")
        {
            var f = Obj("Floor", new Vector3(0, y - 0.5f, 0), tag);
            f.AddComponent<BoxCollider>().size = new Vector3(size, 1, size);
            return f;
        }

        [Fact]
        public void TheWasdKeysWalk_TheMouseLooks_CCrouches_StepsSound()
        {
            Floor(0);
            var b = BuildPlayer(Vector3.zero);
            Frames(2);

            Input.SetAxis("Vertical", 1);
            Seconds(1);
            Assert.Equal(6f, b.Player.transform.position.z, 1);
            Assert.Equal(1f, b.Player.transform.position.y, 3);
            Assert.True(b.Fps.CameraAnim.IsPlaying("HeadBobAnimation"));
            Assert.True(b.Steps.House);
            b.Steps.PlaySound();
            Assert.True(b.Steps.FeetManager.isPlaying);

            Input.SetAxis("Vertical", 0);
            Input.SetAxis("Mouse X", 1);
            Input.SetAxis("Mouse Y", 1);
            Frames(45);
            Input.SetAxis("Mouse X", 0); Input.SetAxis("Mouse Y", 0);
            Assert.Equal(90f, b.Player.transform.eulerAngles.y, 1);
            Assert.Equal(-80f, b.Fps.rotationX);
            Input.SetAxis("Vertical", 1);
            Seconds(0.5f);
            Assert.Equal(3f, b.Player.transform.position.x, 1);

            Input.Tap(KeyCode.C);
            Frames();
            Assert.True(b.Crouch.IsCrouched && b.Fps.IsCrouched);
            float x = b.Player.transform.position.x;
            Seconds(1);
            Assert.Equal(2.8f, b.Player.transform.position.x - x, 1);
            NoErrors();
        }

        /// <summary>Air time builds fall time at 0.3 a second: above 1 the landing is bad (the
        /// player is held for the landing clip), and on difficulty 4 and 5 it also drops the held
        /// item and splashes blood. In a death pit a fall past 3.5 kills on landing.</summary>
        [Theory]
        [InlineData(10f, 1, false, "soft")]
        [InlineData(40f, 2, false, "bad")]
        [InlineData(40f, 4, false, "bad drop")]
        [InlineData(130f, 1, true, "death")]
        public void AFallFromTheLedgeLandsBy_AirTime(float height, int diff, bool deathPit, string outcome)
        {
            PlayerPrefs.SetInt("Diff", diff);
            Floor(0, 4);
            Floor(-height, 40);
            var b = BuildPlayer(Vector3.zero);
            var ray = G3ItemsTests.BuildPickRay(b);
            var status = Make<PlayerStatus>("PlayerStatus");
            status.Player = b.Player;
            b.Fall.Ray1 = ray; b.Fall.PlayerStatus = status;
            b.Fall.BloodSplashHead = G3ItemsTests.Prefab("BloodSplash");
            if (deathPit)
            {
                var pit = Obj("DeathPit", new Vector3(0, -height / 2, 10));
                pit.layer = 2;
                pit.AddComponent<BoxCollider>().isTrigger = true;
                pit.transform.localScale = new Vector3(20, height - 2, 16);
                pit.AddComponent<TriggerFallDeath>().FH = b.Fall;
            }
            var hand = ray.Inventory.ItemDefs[0].handObject;
            hand.SetActive(true); ray.Drop1.SetActive(true);
            Frames(2);

            Input.SetAxis("Vertical", 1);
            for (int i = 0; i < 600 && !b.Fall.isFalling; i++) Frames();
            for (int i = 0; i < 60 * 20 && b.Fall.isFalling; i++) Frames();
            Assert.Equal(-height + 1, b.Player.transform.position.y, 0);
            Assert.Equal(outcome == "death", status.Killed);
            Assert.Equal(outcome == "death", !b.Player.activeSelf);
            Assert.Equal(outcome.StartsWith("bad"), b.Fall.isLanding);
            Assert.Equal(outcome.EndsWith("drop"), !hand.activeSelf);
            Assert.Equal(outcome.EndsWith("drop"), GameObject.Find("BloodSplash(Clone)") != null);
            if (outcome == "death") return;

            float z = b.Player.transform.position.z;
            Seconds(1);
            Assert.Equal(outcome == "soft", b.Player.transform.position.z > z + 5);
            Seconds(1);
            Assert.False(b.Fall.isLanding);
            z = b.Player.transform.position.z;
            Frames(10);
            Assert.Equal(1f, b.Player.transform.position.z - z, 1);
            NoErrors();
        }

        /// <summary>The lift carries the player standing in it; after he steps off and it goes up
        /// without him, boarding it upstairs leaves him on its floor.</summary>
        [Fact]
        public void BoardingTheLiftAgain_AfterItMovedWithoutHim_DoesNotThrowHim()
        {
            Floor(0, 40);
            var b = BuildPlayer(Vector3.zero);
            var lift = Obj("Lift", new Vector3(0, -0.5f, 0));
            lift.AddComponent<BoxCollider>().size = new Vector3(3, 1, 3);
            var inside = Obj("LiftInside", new Vector3(0, 1, 0), null, lift.transform);
            inside.AddComponent<BoxCollider>().isTrigger = true;
            inside.GetComponent<BoxCollider>().size = new Vector3(3, 2, 3);
            inside.AddComponent<ElevatorTrigger>().FPS = b.Fps;
            b.Fps.ElevatorObj = lift;
            Obj("UpperFloor", new Vector3(0, 4.5f, 12)).AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
            Frames(2);
            lift.transform.position = new Vector3(0, 0.5f, 0);
            Frames();
            Assert.True(b.Fps.InElev);
            Assert.Equal(2f, b.Player.transform.position.y, 3);
            lift.transform.position = new Vector3(0, -0.5f, 0);
            Frames();

            Input.SetAxis("Vertical", 1); Seconds(1); Input.SetAxis("Vertical", 0);
            Assert.False(b.Fps.InElev);
            lift.transform.position = new Vector3(0, 4.5f, 0);
            Frames();
            b.Player.transform.position = new Vector3(0, 6, 6);
            Input.SetAxis("Vertical", -1); Seconds(1); Input.SetAxis("Vertical", 0);
            Assert.Equal(6f, b.Player.transform.position.y, 3);
            Assert.True(b.Fps.InElev);
            NoErrors();
        }

        /// <summary>L shows and hides the run timer, which counts from the moment the player is
        /// out of bed and stops (turning red) once an escape stops it.</summary>
        [Fact]
        public void LTogglesTheRunTimer_WhichCountsFromWakingUp()
        {
            var r = G1DaysTests.BuildRun();
            var ui = Obj("TimerUI");
            var text = Make<TMP_Text>("TimerText", default, null, ui.transform);
            r.Status.TimerUI = ui; r.Status.TimerText = text;
            Seconds(3);
            Assert.Equal(0f, r.Status.TimerCurrentRun);
            Assert.False(ui.activeSelf);

            G1DaysTests.WakeUp(r);
            float start = r.Status.TimerCurrentRun;
            Seconds(2);
            Assert.Equal(start + 2f, r.Status.TimerCurrentRun, 1);
            Input.Tap(KeyCode.L);
            Frames(2);
            Assert.True(ui.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("GameTimer"));
            Assert.Matches(@"^00:0[2-3]\.\d{3}$", text.text);

            r.Status.TimerStopped = true;
            string shown = text.text;
            Seconds(1);
            Assert.Equal(shown, text.text);
            Assert.Equal(Color.red, text.color);
            Input.Tap(KeyCode.L);
            Frames(2);
            Assert.False(ui.activeSelf);
            NoErrors();
        }

        /// <summary>On Hollow (difficulty 5) the fog turns hollowed with a gust of wind after 35 s
        /// and clears 7 s later; on other difficulties the fog is left alone.</summary>
        [Theory]
        [InlineData(5, true)]
        [InlineData(4, false)]
        public void HollowCyclesTheFog(int diff, bool cycles)
        {
            PlayerPrefs.SetInt("Diff", diff);
            RenderSettings.fogColor = Color.white;
            var steps = Make<FootStep>("Player");
            steps.FeetManager = steps.gameObject.AddComponent<AudioSource>();
            steps.WindBlow = new AudioClip { name = "Wind", length = 3f };
            steps.FogHollowed = new Color(0.5f, 0.6f, 0.7f);
            Seconds(35.1f);
            Assert.Equal(cycles, steps.IsHollowed);
            Assert.Equal(cycles, steps.FeetManager.isPlaying);
            Seconds(6.5f);
            Assert.Equal(cycles ? steps.FogHollowed : Color.white, RenderSettings.fogColor);
            Seconds(0.5f);
            Assert.False(steps.IsHollowed);
            NoErrors();
        }
    }
}
