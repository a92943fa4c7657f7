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
    }
}
