using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>G12: the attic spider stings a player who comes near; meat on its plate lures it away; the hatch button shuts it in.</summary>
    public class G12AtticSpiderTests : World
    {
        GameObject player, meat, shotgun;
        MobileFPS fps;
        PlayerStatus status;
        PickRay ray;
        AtticSpider spider;
        SpiderAggro aggro;
        AtticSpiderButton button;
        ScreenEffects fx;

        static T Box<T>(string name, Vector3 at, Vector3 size, bool trigger, int layer = 0) where T : Component
        {
            var go = Obj(name, at);
            go.layer = layer;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = trigger; box.size = size;
            return go.AddComponent<T>();
        }

        /// <summary>The attic: the player at z 0 looking along +z, the aggro zone at z 6, the spider at z 10, its plate on a table at x 6.</summary>
        public G12AtticSpiderTests()
        {
            Box<BoxCollider>("Floor", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), false);
            player = Obj("Player", new Vector3(0, 1, 0), "Player");
            var cc = player.AddComponent<CharacterController>();
            fps = player.AddComponent<MobileFPS>();
            fps.characterController = cc;
            fps.FallingHolder = player.AddComponent<FallingHolder>();
            fps.groundCheck = Obj("GroundCheck", parent: player.transform).transform;
            fps.groundCheck.localPosition = new Vector3(0, -1, 0);
            var cam = Obj("Camera", parent: player.transform);
            cam.transform.localPosition = new Vector3(0, 0.6f, 0);
            fps.playerCamera = cam.transform;
            fps.CameraAnim = cam.AddComponent<Animation>();
            foreach (var n in new[] { "idle", "HeadBobAnimation", "HeadBobAnimation2", "HeadBobAnimation3" })
                fps.CameraAnim.AddClip(new AnimationClip { name = n, length = 1, wrapMode = WrapMode.Loop }, n);

            fx = Make<ScreenEffects>("ScreenEffects"); fx.enabled = false;
            fx.BloodBitenScreen = Make<UnityEngine.UI.Image>("BloodBiten"); fx.BloodBitenScreen.gameObject.SetActive(false);
            status = Make<PlayerStatus>("PlayerStatus");
            status.Player = player; status.ScreenEffects = fx;

            spider = Box<AtticSpider>("SpiderAtticParent", new Vector3(0, 1, 10), Vector3.one, true, 11);
            spider.PlayerP = player.transform; spider.PlayerStatus = status; spider.ScreenEffects = fx;
            spider.Animator = spider.gameObject.AddComponent<Animator>();
            spider.Footsteps = Obj("Footsteps");
            spider.HissNoise = spider.gameObject.AddComponent<AudioSource>();
            meat = Obj("MeatOnPlate", new Vector3(6, 1.5f, 0)); meat.SetActive(false);
            spider.MeatPlate = meat;
            spider.MeatPos = new Vector3(6, 1.5f, 0);
            Box<BoxCollider>("MeatPlate", new Vector3(6, 1.5f, 0), Vector3.one, false, 8);
            aggro = Box<SpiderAggro>("SpiderAggro", new Vector3(0, 1, 6), new Vector3(4, 4, 2), true, 2);
            aggro.AtticSpider = spider;

            button = Box<AtticSpiderButton>("SpiderAtticButtonClose", new Vector3(-6, 1.5f, 0), new Vector3(1, 1, 20), true, 11);
            button.Spider = spider.gameObject; button.SpiderAggro = aggro; button.AtticSpider = spider;
            button.WoodPiece = Make<Animation>("WoodPiece");
            button.WoodPiece.AddClip(new AnimationClip { name = "SpiderLuckaClose", length = 1 }, "SpiderLuckaClose");
            var wood = button.WoodPiece.gameObject.AddComponent<AudioSource>();
            wood.clip = new AudioClip { length = 1 };

            ray = cam.AddComponent<PickRay>();
            ray.Player = player; ray.PlayerStatus = status; ray.AS = spider;
            ray.RaycastDis = 10; ray.LayersIncluded = 1 << 8;
            ray.Ring = Obj("Ring"); ray.Drop1 = Obj("Drop1");
            ray.MainInteract = KeyCode.E; ray.ShootKey = KeyCode.Mouse0;
            ray.H_MEAT = Obj("H_MEAT", parent: cam.transform);
            shotgun = Obj("H_SG", parent: cam.transform); shotgun.SetActive(false);
            Obj("ShotgunModel", parent: shotgun.transform).AddComponent<Animation>().AddClip(new AnimationClip { name = "Shoot", length = 0.5f }, "Shoot");
            ray.H_SG = shotgun; ray.RayShoot2 = cam.transform; ray.Gun2RayDistance = 20; ray.GunLayers = 1 << 11;
            Frames(2);
        }

        void Walk(float seconds) { Input.SetAxis("Vertical", 1); Seconds(seconds); Input.SetAxis("Vertical", 0); }
        void Turn(float yaw) { player.transform.rotation = Quaternion.Euler(0, yaw, 0); Frames(); }

        [Fact]
        public void PlayerWalksUpToHer_SheHoldsHimAndStings()
        {
            Walk(1);
            Assert.True(spider.IsTargetingPlayer);
            Assert.True(fps.InWeb);
            float z = player.transform.position.z;
            Walk(0.5f);
            Assert.InRange(player.transform.position.z - z, 0.3f, 0.7f);
            Seconds(3);
            Assert.True(status.Killed);
            Assert.False(player.activeSelf);
            Assert.True(fx.BloodBitenScreen.gameObject.activeSelf);
            Assert.False(spider.KillingProcess);
            NoErrors();
        }

        [Fact]
        public void MeatOnThePlate_LuresHerAway_UntilSheHasEatenIt()
        {
            Turn(90);
            Assert.True(ray.Ring.activeSelf);
            Input.Tap(KeyCode.E);
            Frames();
            Assert.True(meat.activeSelf);
            Assert.False(ray.H_MEAT.activeSelf);
            Assert.True(ray.MeatPlaced);
            Seconds(6.5f);
            Assert.True(spider.isEating);
            Turn(0);
            Walk(1);
            Assert.False(spider.IsTargetingPlayer);
            Seconds(7);
            Assert.False(meat.activeSelf);
            Assert.True(spider.IsTargetingPlayer);
            NoErrors();
        }

        /// <summary>A shot at the hatch button shuts the spider away a second later, unless she is already after the player.</summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void ShotAtTheHatchButton_ShutsHerAway_UnlessSheIsAttacking(bool attacking, bool stays)
        {
            ray.H_MEAT.SetActive(false);
            shotgun.SetActive(true);
            ray.LoadedGun = true;
            if (attacking) Walk(1);
            Turn(-90);
            Input.Tap(KeyCode.Mouse0);
            Frames();
            Assert.False(ray.LoadedGun);
            Assert.Equal(!stays, aggro.StopAggro);
            Assert.Equal(!stays, button.WoodPiece.IsPlaying("SpiderLuckaClose"));
            Seconds(1.1f);
            Assert.Equal(stays, spider.gameObject.activeSelf);
            NoErrors();
        }
    }
}
