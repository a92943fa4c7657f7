/*
 * Tests traps that act on the player. Each test builds its pieces by hand, drives them with
 * simulated keys, mouse axes, frames and seconds, and then asserts on the components' public
 * fields. The constructor gives every test the same base: a Granny box behind the player, a
 * walking player at the origin, a disabled ScreenEffects, a PlayerStatus wired to the player and
 * those effects, and a noise object parked far below that several traps share. BearTrapPrefab and
 * TrapAt build and locate bear traps. LookAt aims the camera through the mouse axis, as a real
 * player would.
 */
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G15: traps on the player — bear traps, the prison cell, gas explosions, lava.</summary>
    public class G15TrapsTests : SceneParts
    {
        /// <summary>
        /// These are set once in the constructor; xUnit makes a new instance for each test, so no
        /// test sees another's player or effects.
        /// </summary>
        readonly GameObject player, cam, noise;
        readonly MobileFPS fps;
        readonly PlayerStatus status;
        readonly ScreenEffects fx;

        /// <summary>Granny standing behind, with no enemy controller in the scene; a floor, and the
        /// player at the origin looking along +z, walking with MobileFPS.</summary>
        public G15TrapsTests()
        {
            Obj("Granny", new Vector3(4, 1, -4), "granny").AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            fps = Walker(new Vector3(0, 1, 0));
            player = fps.gameObject; cam = fps.playerCamera.gameObject;
            // The effects object is made disabled; the tests only read the flags other components
            // set on it, such as Hurt.
            fx = Make<ScreenEffects>("ScreenEffects"); fx.enabled = false;
            status = Make<PlayerStatus>("PlayerManage");
            status.Player = player; status.ScreenEffects = fx;
            // Parked 500 units below the level so it never touches anything the player walks
            // through.
            noise = Obj("Noise", new Vector3(0, -500, 0));
        }

        /// <summary>Moves the mouse so the camera pitches to look at a point (sensitivity 2).</summary>
        void LookAt(Vector3 at)
        {
            Vector3 d = at - cam.transform.position;
            // Atan2 of the drop against the horizontal distance gives the pitch in radians, halved
            // for sensitivity 2; a point 1 below and 1 ahead gives 45 degrees, so the axis is set
            // to -22.5.
            Input.SetAxis("Mouse Y", -(float)System.Math.Atan2(-d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg / 2);
            // The axis is held for exactly one frame and then zeroed; left set, the camera would
            // keep pitching every later frame.
            Frames();
            Input.SetAxis("Mouse Y", 0);
        }

        /// <summary>The bear trap prefab, kept out of the way as a prefab asset would be.</summary>
        BearTrapLogic BearTrapPrefab()
        {
            // Made at y -500 like the gas blast and noise, so the template sits outside the play
            // area while copies are spawned from it.
            var trap = Box<BearTrapLogic>("BearTrap", new Vector3(0, -500, 0), new Vector3(1, 0.3f, 1));
            trap.gameObject.AddComponent<Rigidbody>();
            trap.gameObject.AddComponent<AudioSource>();
            // The snap clip is 0.3 s long, and the same clip is stored as the trap's Clip below.
            trap.Anim = Clips(trap.gameObject.AddComponent<Animation>(), 0.3f, "snap");
            trap.Clip = trap.Anim.GetClip("snap");
            trap.Noise = noise;
            // A child half a unit above the trap, assigned as the trap's RayCaster.
            trap.RayCaster = Child("RayCaster", trap.transform, new Vector3(0, 0.5f, 0)).transform;
            return trap;
        }

        /// <summary>
        /// Scans every BearTrapLogic and returns the first within 0.01 units of the point, or null
        /// if none is there; the template at y -500 never matches a spawn point.
        /// </summary>
        static BearTrapLogic TrapAt(Vector3 at)
        {
            foreach (var t in Object.FindObjectsOfType<BearTrapLogic>())
                if (Vector3.Distance(t.transform.position, at) < 0.01f) return t;
            return null;
        }

        /// <summary>
        /// The trigger spawns traps at its points, and the one in the player's path catches him. A
        /// one-second hold on F does nothing; a hold past two seconds frees him.
        /// </summary>
        [Fact]
        public void PlayerSetsOffTheTrapTrigger_ASpawnedBearTrapHoldsHim_UntilHeHoldsTheKeyTwoSeconds()
        {
            // A 4-wide, thin trigger across the player's path at z 2, which he reaches within the
            // two-second walk.
            var spawner = Box<TrapTrigger>("TrapTrigger", new Vector3(0, 1, 2), new Vector3(4, 4, 0.5f));
            spawner.Trap = BearTrapPrefab().gameObject;
            spawner.SP1 = Obj("SP1", new Vector3(0, 0.1f, 5)).transform;
            // SP2 shares its point with SP3 and SP4 with SP5, so five traps land on three points;
            // only SP1's point holds a single trap for TrapAt to find.
            spawner.SP2 = spawner.SP3 = Obj("SP2", new Vector3(3, 0.1f, 5)).transform;
            spawner.SP4 = spawner.SP5 = Obj("SP4", new Vector3(-3, 0.1f, 5)).transform;
            var remover = Child("RemoveBearRay", cam.transform).AddComponent<RayRemoveTraps>();
            remover.Player = player; remover.PlayerStatus = status; remover.ScreenEffects = fx;
            remover.FillBar = Make<Image>("FillBar"); remover.TrapRemoval = Obj("TrapRemoval");
            // KeyInteract is F, the key the test holds below.
            remover.LS = 1; remover.KeyInteract = KeyCode.F;

            Walk(2);
            // The template counts among the found traps, so one is subtracted; five spawns means
            // one for each SP slot.
            Assert.Equal(5, Object.FindObjectsOfType<BearTrapLogic>().Length - 1);
            var trap = TrapAt(spawner.SP1.position);
            Assert.Equal("BearTrapActivated", trap.tag);
            // He is held short of z 4.5 even though the trap lies at z 5.
            Assert.True(trap.Placed && trap.TrappedPlayer && fx.Hurt && player.transform.position.z < 4.5f);
            Assert.False(fps.AbleToMove);

            // The camera pitches down to the trap so the remover child of the camera is aimed at
            // it.
            LookAt(trap.transform.position);
            Input.SetKey(KeyCode.F, true); Seconds(1); Input.SetKey(KeyCode.F, false);
            Frames();
            // Releasing F after one second resets the removal clock to zero, so the two holds do
            // not add up.
            Assert.Equal(0, remover.ValueClock);
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // these checks tell a live trap from a removed one.
            Assert.True(trap != null);
            // A 2.1-second hold passes the two-second mark and removes the trap and the hold on
            // the player; the walk afterwards takes him past z 5.
            Input.SetKey(KeyCode.F, true); Seconds(2.1f); Input.SetKey(KeyCode.F, false);
            Assert.True(trap == null && fps.AbleToMove);
            Assert.False(fx.Hurt);
            Walk(0.5f);
            Assert.True(player.transform.position.z > 5);
            NoErrors();
        }

        /// <summary>An item (Item layer) or an arrow that lands in an armed trap springs it; the player then passes safely.</summary>
        [Theory]
        [InlineData(8, "Untagged")]
        [InlineData(0, "arrow")]
        public void AnItemSpringsTheTrap_ThePlayerPassesSafely_AndTheTrapGoes(int layer, string tag)
        {
            // A copy is placed straight at z 5, bypassing the trigger; two frames let it reach the
            // Placed state.
            var trap = Object.Instantiate(BearTrapPrefab().gameObject, new Vector3(0, 0.1f, 5), Quaternion.identity).GetComponent<BearTrapLogic>();
            Frames(2);
            Assert.True(trap.Placed);
            // The item is made 0.1 above the trap with a collider and a rigidbody, so the trap
            // detects it on the next frame.
            var item = Obj("Item", new Vector3(0, 0.2f, 5), tag);
            item.layer = layer;
            item.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            item.AddComponent<Rigidbody>();
            Frames();
            // TrappedPlayer also reads true after an item catch; ItemCaughtIt is the flag that
            // marks it, and the player stays free to move.
            Assert.True(trap.TrappedPlayer && trap.ItemCaughtIt && trap.Anim.IsPlaying("snap"));
            Object.Destroy(item);
            // With the item gone, 1.5 s of walking carries the player past the sprung trap at z 5.
            Walk(1.5f);
            Assert.True(fps.AbleToMove && player.transform.position.z > 6);
            // About 10.5 s after the snap, the sprung trap has removed itself.
            Seconds(9);
            Assert.True(trap == null);
            NoErrors();
        }

        /// <summary>
        /// Entering the cell trigger shuts and locks the door, the lamp blinks, E on the door only
        /// plays the locked clip, and Granny's smack frees the door to physics.
        /// </summary>
        [Fact]
        public void PlayerWalksIntoTheCell_DoorLocksAndBeeps_UntilGrannySmacksTheBarsLoose()
        {
            // A 3x3 door 0.2 thick at z 8, with a mesh collider and a kinematic body while it is
            // locked.
            var door = Obj("prisonDoor", new Vector3(0, 1.5f, 8));
            door.transform.localScale = new Vector3(3, 3, 0.2f);
            var mesh = door.AddComponent<MeshCollider>();
            var body = door.AddComponent<Rigidbody>(); body.isKinematic = true;
            var anim = Clips(door.AddComponent<Animation>(), 1, "prisondoorClose", "prisondoorLocked");
            door.AddComponent<AudioSource>();
            // The trigger sits at z 4, 2 units deep, and 0.7 s of walking brings the player into
            // it.
            var cell = Box<PrisonCaptureTrigger>("PrisonTrigger", new Vector3(0, 1, 4), new Vector3(4, 4, 2));
            cell.PrisonDoor = door; cell.NoiseOBJ = cell.NoiseOBJ2 = noise;
            // A bare material, so the lamp colours set by the cell can be read back.
            cell.CamLamp = Make<MeshRenderer>("CamLamp"); cell.CamLamp.material = new Material((Shader)null);
            cell.CollFall = Obj("CollFall"); cell.CollFall.SetActive(false);
            var granny = Make<PrisondoorGranny>("PrisonDoorGranny");
            granny.PCT = cell;
            granny.Sprint1 = Make<SprintRemovesItself>("Sprint1"); granny.Sprint2 = Make<SprintRemovesItself>("Sprint2");
            // Both sprint objects get the same cell and a kinematic body, and each names itself as
            // its Sprint object.
            foreach (var s in new[] { granny.Sprint1, granny.Sprint2 }) { s.PCT = cell; s.Sprint = s.gameObject; s.gameObject.AddComponent<Rigidbody>().isKinematic = true; }
            var doors = cam.AddComponent<DoorRay>();
            doors.Player = player; doors.PlayerStatus = status; doors.PrisonCaptureTrigger = cell;
            doors.Ring = Obj("Ring"); doors.WJ = Make<WindowJumping>("WJ"); doors.InteractKey = KeyCode.E;
            doors.PickRay = Make<PickRay>("PickRay"); doors.PickRay.T_HighlightItem = Obj("Highlight");

            Walk(0.7f);
            // The collider turns convex when the cell locks; a MeshCollider must be convex once
            // its body stops being kinematic, which happens after the smack.
            Assert.True(cell.Locked && anim.IsPlaying("prisondoorClose") && mesh.convex);
            Seconds(1.2f);
            // The lamp is green 1.2 s after the lock and red 0.3 s later; the two readings show it
            // changing colour.
            Assert.Equal(Color.green, cell.CamLamp.material.color);
            Seconds(0.3f);
            Assert.Equal(Color.red, cell.CamLamp.material.color);
            // DoorRay on the camera faces the locked door, so E reaches the door and only plays
            // its locked clip.
            Input.Tap(KeyCode.E);
            Frames();
            Assert.True(anim.IsPlaying("prisondoorLocked"));

            // The smack is called directly, standing in for Granny.
            granny.GrannySmackDoor();
            Frames();
            Assert.True(cell.StoppedStuff && cell.CollFall.activeSelf);
            // The mesh collider, kinematic flag and door animation are all turned off, leaving the
            // door a free rigidbody that falls.
            Assert.False(mesh.enabled || body.isKinematic || anim.enabled);
            NoErrors();
        }

        /// <summary>A shot gas can explodes; the blast kills a player within its radius (20), Granny in it or not, and spares one beyond it.</summary>
        [Theory]
        [InlineData(5, true)]
        [InlineData(25, false)]
        public void PlayerShootsAGasCan_TheBlastKillsHimWithinItsRadius(float distance, bool dies)
        {
            // The blast template stays below the level; its copy appears at the can.
            var blast = Make<GasExplosion>("GasExplosion", new Vector3(0, -500, 0));
            // The can sits at 1.6 height, in the shotgun's line from the camera, at the test's
            // distance.
            var can = Box<ItemSeedData>("GasCan", new Vector3(0, 1.6f, distance), new Vector3(0.5f, 0.5f, 0.5f), false);
            can.itemName = "Gas";
            var ray = Shotgun(cam.transform, player, 1);
            ray.PlayerStatus = status; ray.ExplosionGas = blast.gameObject;
            Frames();
            Input.Tap(KeyCode.Mouse0);
            Frames(3);
            Assert.True(can == null);
            // The template plus the one explosion the shot spawned.
            Assert.Equal(2, Object.FindObjectsOfType<GasExplosion>().Length);
            // The radius is 20, so the case at 5 kills the player and the case at 25 spares him.
            Assert.Equal(dies, status.Killed);
            NoErrors();
        }

        /// <summary>A rat runs to a random point and pauses there; the player who steps on it then is hurt.</summary>
        [Fact]
        public void ARatPausingAfterItsRun_HurtsThePlayerWhoTouchesIt()
        {
            // A fixed seed makes the rat's random destination, and so the test's outcome, the same
            // on every run.
            Random.InitState(3);
            var rat = Box<RatEnemy>("Rat", new Vector3(0, 0.15f, 10), new Vector3(0.4f, 0.3f, 0.8f));
            rat.Agent = rat.gameObject.AddComponent<NavMeshAgent>();
            rat.Anim = rat.gameObject.AddComponent<Animator>();
            rat.gameObject.AddComponent<AudioSource>();
            // The rat's Target is its own transform.
            rat.ScreenEffects = fx; rat.NoiseOBJ = noise; rat.Target = rat.transform;
            // Radius 4 bounds the random run, and WaitingTimer 5 keeps the rat paused long enough
            // for the check at two seconds.
            rat.Radius = 4; rat.WaitingTimer = 5;
            // The hurt clip gives the effects a camera animation to play when the rat hits.
            fx.Camera = Clips(fps.CameraAnim, 0.5f, "playerHurt");

            Seconds(2);
            // After two seconds the rat has run more than a unit from its start and is in its
            // pause.
            Assert.True(rat.WaitStatus && Vector3.Distance(rat.transform.position, new Vector3(0, 0.15f, 10)) > 1);
            player.transform.position = rat.transform.position;
            Frames(2);
            Assert.True(fx.Hurt);
            // After one hit CanHit is off, so standing on the rat hurts only once.
            Assert.False(rat.CanHit);
            NoErrors();
        }

        /// <summary>
        /// With riseTimerMax 20, the warning text shows by 15.1 s, the lava has risen by 20.1 s,
        /// and its body kills the player within four more seconds.
        /// </summary>
        [Fact]
        public void LavaWarnsAtFifteenSeconds_RisesAtTheCountdown_AndKillsThePlayer()
        {
            var lava = Make<Lava>("Lava");
            lava.gameObject.AddComponent<AudioSource>();
            lava.lavaAudios = Make<AudioSource>("LavaAudio");
            var text = Make<TextMeshProUGUI>("LavaText");
            lava.lavaText = text.gameObject.AddComponent<TextManager>();
            lava.PS = status;
            lava.particleLavaBurst = Make<ParticleSystem>("Burst");
            lava.lavaScreen = Make<Image>("LavaScreen");
            // All five hand slots point at one object, so hiding the crossbow hand hides it for
            // every slot.
            lava.crossbowHand = lava.shotgunHand = lava.pepperHand = lava.freezeHand = lava.doubleHand = Obj("Hand");
            lava.crossbowHand.SetActive(false);
            lava.bedCam = Obj("BedCam"); lava.bedCam.SetActive(false);
            lava.texts = new TMP_Text[0]; lava.uiEl = new Image[0];
            lava.SC = Make<Enter_SC>("Enter_SC");
            lava.riseTimerMax = 20; lava.unriseTimerMax = 10;
            // The lava starts at -5, below the player, and rises toward 2, which is above his
            // height of 1.
            lava.lavaVerticalHeight = lava.lavaPoint_1 = -5; lava.lavaPoint_2 = 2;
            var killer = Box<LavaTrigger>("LavaBody", new Vector3(0, -5, 0), new Vector3(50, 1, 50));
            // The kill box is parented to the lava at local zero, so it moves with the lava's
            // height and reaches the player only as the lava climbs.
            killer.transform.SetParent(lava.transform, false);
            killer.L = lava; killer.PS = status; killer.FH = fps.FallingHolder;
            lava.lavaBody = killer.transform;

            Seconds(15.1f);
            Assert.Equal("The <u>lava</u> is <b>rising</b> soon...", text.text);
            Seconds(5);
            Assert.True(lava.risen);
            Assert.Equal("The <u>lava</u> is <b>rising!</b>", text.text);
            // Just after rising, the lava is still below the player.
            Assert.False(status.Killed);
            Seconds(4);
            Assert.True(status.Killed);
            Seconds(1);
            // A second after the kill, the lava screen overlay is nearly opaque.
            Assert.True(lava.lavaScreen.color.a > 0.9f);
            NoErrors();
        }
    }
}
