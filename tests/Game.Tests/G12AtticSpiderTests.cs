/*
 * Tests for the attic spider, built on the SceneParts helpers for a walking player, boxes, a
 * shotgun ray and animation clips. xUnit builds a fresh instance for each test, so the constructor
 * lays out the whole attic anew every time and ends with two frames for start-up. The spider and
 * the hatch button sit on layer 11, which matches the shotgun ray's 1 << 11 mask. The meat plate
 * collider sits on layer 8, which matches the ray's LayersIncluded mask. Each test steers by
 * turning the player, walking or tapping keys, then checks flags on the spider, the aggro zone,
 * the ray and the player status.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G12: the attic spider stings a player who comes near; meat on its plate lures it away; the hatch button shuts it in.</summary>
    public class G12AtticSpiderTests : SceneParts
    {
        readonly GameObject meat;
        readonly MobileFPS fps;
        readonly PlayerStatus status;
        readonly PickRay ray;
        readonly AtticSpider spider;
        readonly SpiderAggro aggro;
        readonly AtticSpiderButton button;

        /// <summary>The attic: the player at the origin looking along +z, the aggro zone at z 6, the spider at z 10, its plate on a table at x 6, the hatch button at x -6.</summary>
        public G12AtticSpiderTests()
        {
            fps = Walker(new Vector3(0, 1, 0));
            var fx = Make<ScreenEffects>("ScreenEffects"); fx.enabled = false;
            // The bite overlay starts inactive so the sting test can see it turned on.
            fx.BloodBitenScreen = Make<Image>("BloodBiten"); fx.BloodBitenScreen.gameObject.SetActive(false);
            status = Make<PlayerStatus>("PlayerStatus");
            status.Player = fps.gameObject; status.ScreenEffects = fx;

            // The 11 here and the 8 on the plate line up with the 1 << 11 and 1 << 8 masks set on
            // the ray below.
            spider = Box<AtticSpider>("SpiderAtticParent", new Vector3(0, 1, 10), Vector3.one, true, 11);
            spider.PlayerP = fps.transform; spider.PlayerStatus = status; spider.ScreenEffects = fx;
            spider.Animator = spider.gameObject.AddComponent<Animator>();
            spider.Footsteps = Obj("Footsteps");
            spider.HissNoise = spider.gameObject.AddComponent<AudioSource>();
            // The meat on the plate stays hidden until the player places it; MeatPos is the same
            // point as the plate.
            meat = spider.MeatPlate = Obj("MeatOnPlate", new Vector3(6, 1.5f, 0)); meat.SetActive(false);
            spider.MeatPos = new Vector3(6, 1.5f, 0);
            Box<BoxCollider>("MeatPlate", spider.MeatPos, Vector3.one, false, 8);
            // A 4 by 4 by 2 zone at z 6, between the player at z 0 and the spider at z 10.
            aggro = Box<SpiderAggro>("SpiderAggro", new Vector3(0, 1, 6), new Vector3(4, 4, 2), true, 2);
            aggro.AtticSpider = spider;

            // Stretched 20 units along z so a ray cast along -x from the player meets it.
            button = Box<AtticSpiderButton>("SpiderAtticButtonClose", new Vector3(-6, 1.5f, 0), new Vector3(1, 1, 20), true, 11);
            button.Spider = spider.gameObject; button.SpiderAggro = aggro; button.AtticSpider = spider;
            button.WoodPiece = Clips(Make<Animation>("WoodPiece"), 1, "SpiderLuckaClose");
            button.WoodPiece.gameObject.AddComponent<AudioSource>().clip = new AudioClip { length = 1 };

            ray = Shotgun(fps.playerCamera, fps.gameObject, 1 << 11);
            ray.H_SG.SetActive(false);
            ray.PlayerStatus = status; ray.AS = spider;
            // A reach of 10 covers the plate 6 units away along +x.
            ray.RaycastDis = 10; ray.LayersIncluded = 1 << 8;
            ray.Ring = Obj("Ring"); ray.Drop1 = Obj("Drop1"); ray.MainInteract = KeyCode.E;
            ray.H_MEAT = Child("H_MEAT", fps.playerCamera);
            Frames(2);
        }

        /// <summary>
        /// Yaw 90 faces +x toward the plate, -90 faces -x toward the button, and 0 faces the spider
        /// along +z; one frame follows so the ray can update.
        /// </summary>
        void Turn(float yaw) { fps.transform.rotation = Quaternion.Euler(0, yaw, 0); Frames(); }

        [Fact]
        public void PlayerWalksUpToHer_SheHoldsHimAndStings()
        {
            Walk(1);
            Assert.True(spider.IsTargetingPlayer && fps.InWeb);
            float z = fps.transform.position.z;
            Walk(0.5f);
            // While held, the player still covers between 0.3 and 0.7 units in half a second of
            // walking.
            Assert.InRange(fps.transform.position.z - z, 0.3f, 0.7f);
            Seconds(3);
            // Three seconds later the player must be dead, with the bite overlay shown, the player
            // object hidden and the killing process finished.
            Assert.True(status.Killed && status.ScreenEffects.BloodBitenScreen.gameObject.activeSelf);
            Assert.False(fps.gameObject.activeSelf || spider.KillingProcess);
            NoErrors();
        }

        [Fact]
        public void MeatOnThePlate_LuresHerAway_UntilSheHasEatenIt()
        {
            Turn(90);
            Assert.True(ray.Ring.activeSelf);
            // With the ring shown over the plate, E places the meat and empties the hand.
            Input.Tap(KeyCode.E);
            Frames();
            Assert.True(meat.activeSelf && ray.MeatPlaced);
            Assert.False(ray.H_MEAT.activeSelf);
            // Six and a half seconds on, the spider must be eating, and walking into the zone must
            // not draw her.
            Seconds(6.5f);
            Assert.True(spider.isEating);
            Turn(0);
            Walk(1);
            Assert.False(spider.IsTargetingPlayer);
            // After 7 more seconds the meat is gone and she targets the player again.
            Seconds(7);
            Assert.False(meat.activeSelf);
            Assert.True(spider.IsTargetingPlayer);
            NoErrors();
        }

        /// <summary>A shot at the hatch button shuts the spider away a second later, unless she is already after the player.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ShotAtTheHatchButton_ShutsHerAway_UnlessSheIsAttacking(bool attacking)
        {
            // Swaps the held meat for the shotgun.
            ray.H_MEAT.SetActive(false);
            ray.H_SG.SetActive(true);
            // Walking into the zone first sets her on the player, the case where the button must
            // do nothing.
            if (attacking) Walk(1);
            Turn(-90);
            Input.Tap(KeyCode.Mouse0);
            Frames();
            Assert.False(ray.LoadedGun);
            Assert.Equal(!attacking, aggro.StopAggro);
            Assert.Equal(!attacking, button.WoodPiece.IsPlaying("SpiderLuckaClose"));
            Seconds(1.1f);
            // Just over a second later she is hidden only when she was not attacking.
            Assert.Equal(attacking, spider.gameObject.activeSelf);
            NoErrors();
        }
    }
}
