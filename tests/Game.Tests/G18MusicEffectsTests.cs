/*
 * Tests the music and ambience manager and the screen overlays for blood, frost and blindness,
 * along with the flashlight mode. The constructor makes a bare player at z -10 with a
 * PlayerStatus. Effects saves a difficulty and then builds a ScreenEffects with a post-processing
 * profile and three overlay images. Trigger makes 4-unit box triggers. Each test moves the player
 * into a trigger, or calls the component directly, and checks volumes, flags and overlay alpha
 * over simulated time.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G18: chase music and area ambience, the blood, frost and blindness overlays, the holiday colour grade, the flashlight mode.</summary>
    public class G18MusicEffectsTests : SceneParts
    {
        GameObject player;
        PlayerStatus status;

        public G18MusicEffectsTests()
        {
            player = Obj("Player", new Vector3(0, 1, -10), "Player");
            player.AddComponent<CharacterController>();
            player.AddComponent<FallingHolder>();
            status = Make<PlayerStatus>("PlayerManage");
            status.Player = player;
        }

        /// <summary>
        /// Sources start silent, so the volumes asserted later come from the manager's fades.
        /// </summary>
        static AudioSource Quiet(string name) { var s = Sound(name); s.volume = 0; return s; }

        /// <summary>
        /// Every trigger is a 4x4x4 box, so one reaches 2 units from its centre.
        /// </summary>
        static T Trigger<T>(string name, Vector3 at) where T : Component => Box<T>(name, at, new Vector3(4, 4, 4));

        /// <summary>The screen effects as the player's camera holds them, on difficulty diff.</summary>
        ScreenEffects Effects(int diff)
        {
            // The difficulty is saved before the effects component is made, so it is already set
            // when the component starts.
            PlayerPrefs.SetInt("Diff", diff);
            var fx = Make<ScreenEffects>("ScreenEffects");
            fx.Profile = new PostProcessProfile();
            fx.Profile.AddSettings<ChromaticAberration>(); fx.Profile.AddSettings<Vignette>();
            fx.Profile.AddSettings<DepthOfField>(); fx.Profile.AddSettings<Grain>();
            fx.BloodScreen1 = Make<Image>("BloodScreen"); fx.FrostScreen = Make<Image>("FrostScreen"); fx.BlindScreen = Make<Image>("BlindScreen");
            // One blindness preset, which the pepper test expects as the vignette centre.
            fx.VignetteBlindnessPresets = new[] { new Vector2(0.3f, 0.6f) };
            fx.Player = player;
            fx.Camera = Make<Animation>("CameraShake");
            status.ScreenEffects = fx;
            return fx;
        }

        [Fact]
        public void AmbienceFollowsThePlayersArea_AndChaseMusicFollowsTheHunt()
        {
            var bg = Make<BGManager>("BGManager");
            bg.CanFade = true; bg.Speed = 0.5f; bg.FadeBackBG = 0.5f;
            bg.Outside = Quiet("Outside"); bg.House = Quiet("House"); bg.Attic = Quiet("Attic");
            bg.HouseMusic = Quiet("HouseMusic"); bg.ChaseNormal = Quiet("ChaseNormal"); bg.FanNoise = Quiet("Fan");
            bg.MusicG = Obj("Music");
            bg.Music = Make<Toggle>("MusicToggle");
            bg.WJ = Make<WindowJumping>("WindowJumping");
            // The outside trigger covers the player's start; the house trigger, at the origin, and
            // the attic trigger, 6 up, do not overlap, since 4-unit boxes reach only 2 from their
            // centres.
            Trigger<TriggerBackgroundNoise>("OutsideTrigger", new Vector3(0, 1, -10)).Outside = true;
            Trigger<TriggerBackgroundNoise>("HouseTrigger", new Vector3(0, 1, 0)).Inside = true;
            Trigger<TriggerBackgroundNoise>("AtticTrigger", new Vector3(0, 6, 0)).Attic = true;
            foreach (var t in Object.FindObjectsOfType<TriggerBackgroundNoise>()) t.BGManager = bg;

            Seconds(2.1f);
            // Two seconds at the start bring the outside sound up to 0.7 and mark the player as
            // having gone outside.
            Assert.Equal(0.7f, bg.Outside.volume, 3);
            Assert.True(bg.WJ.WentOutside);
            player.transform.position = new Vector3(0, 1, 0);
            Seconds(2.1f);
            Assert.Equal(0.7f, bg.House.volume, 3);
            // In the house, its ambience rises to 0.7 while the outside sound drops to about 0.3;
            // the house music sits at 0.3.
            Assert.InRange(bg.Outside.volume, 0.25f, 0.35f);
            Assert.Equal(0.3f, bg.HouseMusic.volume, 3);
            Assert.True(bg.FanNoise.mute && !bg.WJ.WentOutside);

            bg.GrannyHunting = true;   // as AI_Granny sets it while her eyes chase the player
            Seconds(0.45f);
            // The chase theme reaches 0.8 within 0.45 s and the house music dips below its 0.3.
            Assert.Equal(0.8f, bg.ChaseNormal.volume, 3);
            Assert.True(bg.ChaseNormal.isPlaying && bg.HouseMusic.volume < 0.3f);
            bg.GrannyHunting = false;
            Seconds(0.45f);
            // When the hunt ends the chase theme fades to zero within 0.45 s and stops.
            Assert.Equal(0, bg.ChaseNormal.volume);
            Assert.False(bg.ChaseNormal.isPlaying);

            player.transform.position = new Vector3(0, 6, 0);
            Frames(2);
            Assert.False(bg.FanNoise.mute);
            // Turning the music toggle off hides the music object and saves Music as 0.
            bg.Music.isOn = false;
            Frames();
            Assert.False(bg.MusicG.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
            NoErrors();
        }

        /// <summary>Granny's pepper spray cloud blinds the player; sight returns after the difficulty's time (15 s on Easy, 35 s on Normal).</summary>
        [Theory]
        [InlineData(0, 15)]
        [InlineData(1, 35)]
        public void PepperCloudBlindsThePlayer_ForTheDifficultysTime(int diff, float seconds)
        {
            var fx = Effects(diff);
            // The cloud starts 5 units off and is moved onto the player after two frames, so the
            // contact happens within the test.
            var cloud = Trigger<SprayWP>("SprayCloud", new Vector3(0, 1, -5));
            Frames(2);
            cloud.transform.position = player.transform.position;
            Frames(2);
            // The cloud is used up on contact, and the screen takes the one blindness preset as
            // its centre.
            Assert.True(fx.Blinded && cloud == null);
            Assert.Equal(new Vector2(0.3f, 0.6f), fx.V.center.value);
            // On Easy, at 14 s the player is still blind with the overlay near 0.3 alpha, and by
            // 15.1 s sight is back; Normal does the same at 34 and 35.1.
            Seconds(seconds - 1);
            Assert.True(fx.Blinded);
            Assert.InRange(fx.BlindScreen.color.a, 0.29f, 0.31f);
            Assert.True(fx.V.intensity.value > 0.69f && fx.G.intensity.value > 1.09f);
            Seconds(1.1f);
            Assert.False(fx.Blinded);
            Seconds(5);
            // Five seconds after sight returns, both post effects have faded to zero.
            Assert.True(fx.V.intensity.value <= 0 && fx.G.intensity.value <= 0);
            NoErrors();
        }

        [Fact]
        public void FreezeTrapOnThePlayer_FrostsTheScreenAndHoldsHimSevenSeconds()
        {
            var fx = Effects(0);
            // MobileFPS is disabled, so the test reads only its AbleToMove flag and nothing moves
            // the player.
            var fps = player.AddComponent<MobileFPS>();
            fps.enabled = false;
            var trap = Trigger<Freezing>("FreezeTrap", new Vector3(0, 1, -5));
            // The trap is made already prepared, so the player's contact triggers it at once.
            trap.Prepared = true;
            trap.FreezeTrap = Make<MeshRenderer>("TrapMesh"); trap.FreezeTrap.material = new Material((Shader)null);
            trap.FrozeEffect = Make<ParticleSystem>("Frost");
            trap.gameObject.AddComponent<AudioSource>();
            Frames(2);
            player.transform.position = new Vector3(0, 1, -5);
            Frames(2);
            Assert.True(fx.Frozen);
            Assert.False(fps.AbleToMove);
            Seconds(1);
            // The frost is fully opaque one second in.
            Assert.True(fx.FrostScreen.color.a >= 1);
            Seconds(6);
            // He is released by seven seconds; the frost is gone 2.1 s later.
            Assert.True(fps.AbleToMove && !fx.Frozen);
            Seconds(2.1f);
            Assert.True(fx.FrostScreen.color.a <= 0);
            NoErrors();
        }

        [Fact]
        public void PlayerReachesIntoTheFan_BloodFadesIn_ThenOutAfterFourAndAHalfSeconds()
        {
            var fx = Effects(0);
            Clips(fx.Camera, 1, "playerHurt");
            var fan = Obj("FanCollider", new Vector3(0, 1.6f, -8)).AddComponent<FanCollider>();
            fan.gameObject.AddComponent<BoxCollider>();
            fan.Interactable = true; fan.SE = fx;
            // The ray starts at eye height 1.6 at the player's z and looks along +z at the fan 2
            // units ahead at the same height.
            var doors = Make<DoorRay>("Camera", new Vector3(0, 1.6f, -10));
            doors.Player = player; doors.PlayerStatus = status;
            doors.Ring = Obj("Ring"); doors.WJ = Make<WindowJumping>("WJ"); doors.InteractKey = KeyCode.E;
            doors.PickRay = Make<PickRay>("PickRay"); doors.PickRay.T_HighlightItem = Obj("Highlight");
            Frames(2);
            Input.Tap(KeyCode.E);
            Frames();
            Assert.True(fx.Hurt && fx.Camera.IsPlaying("playerHurt"));
            // The fan stops being interactable while the player is hurt, so a second reach cannot
            // stack.
            Assert.False(fan.Interactable);
            Seconds(0.7f);
            // Blood is fully shown by 0.7 s; Hurt ends by 4.5 s, and by 6.6 s the blood has faded
            // and the fan works again.
            Assert.True(fx.BloodScreen1.color.a >= 1);
            Seconds(3.8f);
            Assert.False(fx.Hurt);
            Seconds(2.1f);
            Assert.True(fx.BloodScreen1.color.a <= 0);
            Assert.True(fan.Interactable);
            NoErrors();
        }

        /// <summary>With the flashlight mode on, the level is lit flat and dark; the player takes the flashlight and drops it when caught.</summary>
        [Fact]
        public void FlashlightMode_PlayerTakesTheFlashlight_AndLosesItWhenCaught()
        {
            // The mode is saved before the manager is made, so it is on when the manager starts.
            PlayerPrefs.SetInt("FlashLightIsOn", 1);
            var flm = Make<FlashLightManager>("FlashLightManager");
            var table = Obj("FlashLightOnTable", new Vector3(0, 1.6f, -8));
            table.AddComponent<BoxCollider>();
            table.SetActive(false);
            var cam = Child("Camera", player.transform, new Vector3(0, 0.6f, 0));
            flm.TableFlashlight = table;
            flm.InHandFlashLight = Child("InHand", cam.transform);
            flm.AllFlashLights = new[] { Obj("FlashlightBeam") };
            flm.AllFlashLights[0].SetActive(false);
            flm.FlashlightPrefab = Obj("FlashlightPrefab", new Vector3(0, -500, 0));
            flm.FlashlightPrefab.AddComponent<Rigidbody>();
            flm.DropPoint = cam.transform;
            var wall = Make<MeshRenderer>("Wall");
            // A white shared material on the wall.
            wall.sharedMaterial = new Material((Shader)null) { color = Color.white };
            wall.gameObject.AddComponent<FlashlightLogic>();
            var doors = cam.AddComponent<DoorRay>();
            doors.Player = player; doors.PlayerStatus = status; doors.FLM = flm;
            doors.Ring = Obj("Ring"); doors.WJ = Make<WindowJumping>("WJ"); doors.InteractKey = KeyCode.E;
            doors.Audio = cam.AddComponent<AudioSource>();
            doors.PickRay = Make<PickRay>("PickRay"); doors.PickRay.T_HighlightItem = Obj("Highlight");
            status.FLM = flm;

            Frames(2);
            Assert.Equal(AmbientMode.Flat, RenderSettings.ambientMode);
            // The mode lights the level flat, shows the table flashlight and the beam, and keeps
            // the hand flashlight hidden.
            Assert.True(table.activeSelf && flm.AllFlashLights[0].activeSelf && !flm.InHandFlashLight.activeSelf);
            Assert.Equal(0.4717f, wall.material.color.r, 3);
            // The camera ray looks along +z at the table flashlight 2 units ahead at eye height,
            // so E takes it.
            Input.Tap(KeyCode.E);
            Frames();
            Assert.True(flm.InHandFlashLight.activeSelf && !table.activeSelf);

            status.NormalDeath();   // a catch
            Frames();
            // Being caught hides the hand flashlight and drops a copy of the prefab.
            Assert.False(flm.InHandFlashLight.activeSelf);
            Assert.NotNull(GameObject.Find("FlashlightPrefab(Clone)"));
            Seconds(5.6f);
            // The table flashlight is back within 5.6 s.
            Assert.True(table.activeSelf);
            NoErrors();
        }

    }
}
