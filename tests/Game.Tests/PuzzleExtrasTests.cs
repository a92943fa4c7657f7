/*
 * Builds each puzzle piece in a fresh scene, drives it through the game's own input path (a key
 * tap followed by engine frames) and checks the outcome through object names, active states and
 * counters. C# runs World's constructor first, so prefs are already wiped when the key strings
 * below are written. Ray then creates PickRay and KeyBindManage with those strings present. Every
 * test ends with NoErrors, so an exception inside a message or coroutine fails the test even when
 * the asserts pass.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The weight plate, the security camera, the recharging bulbs and the destroy timer, each
    /// worked through the game's callers: PickRay's ray and keys, and SoundTrigger.
    /// </summary>
    public class PuzzleExtrasTests : World
    {
        public PuzzleExtrasTests()
        {
            Paused.IsPaused = false;
            // The keys as the menu saves them on first launch.
            PlayerPrefs.SetString("PrimaryInt_KEY", "E");
            PlayerPrefs.SetString("WP_KEY", "Mouse0");
        }

        /// <summary>The player's interaction ray looking along +z from a point, its keys bound by KeyBindManage.</summary>
        static PickRay Ray(Vector3 at)
        {
            // The range of 3 reaches targets placed one or two units ahead along +z. The mask
            // covers Default and Item, so plate items and puzzle objects on the default layer can
            // both be hit.
            var ray = Make<PickRay>("PickRay", at);
            (ray.RaycastDis, ray.LayersIncluded, ray.Ring) = (3f, LayerMask.GetMask("Default", "Item"), Obj("Ring"));
            // Each call makes its own KeyBindManage and points it at the new ray.
            Make<KeyBindManage>("KeyBindManage").PickRay = ray;
            return ray;
        }

        /// <summary>
        /// One frame after the tap lets the frame's updates see the key.
        /// </summary>
        static void Press(KeyCode key) { Input.Tap(key); Frames(); }

        [Fact]
        public void ItemsOnThePlateHoldTheHatchOpenUntilTheLastIsPickedUp()
        {
            var hatch = Make<AnimatedStuff>("LockedLucka");
            (hatch.ClosedName, hatch.OpenName, hatch.AnimatedObject) = ("LockedLucka", "LuckaOpen", hatch.gameObject.AddComponent<Animation>());
            var plate = Make<WeightController>("WeightPlate");
            // The plate's half width of 1.5 covers items at x −0.6, 0 and 0.6.
            plate.transform.localScale = new Vector3(3, 0.1f, 3);
            plate.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            GameObject Item(string name, float x, float size = 0.4f)
            {
                var item = Obj(name, new Vector3(x, 0.2f, 0));
                (item.layer, item.transform.localScale) = (LayerMask.NameToLayer("Item"), Vector3.one * size);
                item.AddComponent<BoxCollider>();
                item.AddComponent<Rigidbody>();
                return item;
            }
            // The double barrel lies on the plate too; it is no seed item, so it weighs as SH2.
            (plate.Lucka, plate.SH2) = (hatch, Item("ShotgunParentG", 0, 0.3f));
            var hammer = Item("Hammer", -0.6f);
            var vase = Item("Vase", 0.6f);
            foreach (var item in new[] { hammer, vase }) item.AddComponent<ItemSeedData>().itemName = item.name;
            var ray = Ray(new Vector3(0, 0.3f, -2));
            ray.WC = plate;

            // After one second the count is 2, not 3, because only the hammer and the vase carry
            // ItemSeedData. The shotgun is tracked through SH2 instead.
            Seconds(1f);
            Assert.Equal(2, plate.ItemsOnPlate.Count);
            Assert.Equal("LuckaOpen", hatch.name);
            // The shotgun first, then the seed items one by one: the hatch shuts with the last.
            foreach (var (x, left) in new[] { (0f, 2), (-0.6f, 1), (0.6f, 0) })
            {
                ray.transform.position = new Vector3(x, 0.3f, -2);
                // A frame at the new position lets the ray settle on its target before the key
                // goes down.
                Frames();
                Press(KeyCode.E);
                Seconds(0.6f);
                Assert.Equal(left, plate.ItemsOnPlate.Count);
                Assert.Equal(left > 0 ? "LuckaOpen" : "LockedLucka", hatch.name);
            }
            // A picked-up shotgun is only deactivated. The seed items are destroyed, which is why
            // they compare equal to null.
            Assert.False(plate.SH2.activeSelf);
            Assert.True(hammer == null && vase == null);
            NoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheHammerOrAShotSmashesTheCamera(bool shoot)
        {
            // At z 1 the camera sits within the ray's reach of 3 units from the origin.
            var cam = Make<CameraSmack>("CameraBase", new Vector3(0, 0, 1));
            cam.gameObject.AddComponent<BoxCollider>();
            (cam.CameraWhole, cam.CameraBroken, cam.SmashSound) = (Obj("CameraWhole", parent: cam.transform), Obj("CameraBroken", parent: cam.transform), new AudioClip { length = 1 });
            cam.CameraBroken.SetActive(false);
            var ray = Ray(Vector3.zero);
            if (shoot)
            {
                ray.H_SG = Obj("H_SG");
                Obj("ShotgunAnim", parent: ray.H_SG.transform).AddComponent<Animation>();
                (ray.LoadedGun, ray.RayShoot1, ray.Gun1RayDistance, ray.GunLayers) = (true, ray.transform, 20f, LayerMask.GetMask("Default"));
            }
            else ray.H_HA = Obj("H_HA");
            // Two frames let the new components start before input arrives.
            Frames(2);

            Press(shoot ? KeyCode.Mouse0 : KeyCode.E);
            Assert.False(cam.CameraWhole.activeSelf);
            Assert.True(cam.CameraBroken.activeSelf);
            Assert.Equal("CameraSmacked", cam.name);
            // The smash sound plays through a temporary "One shot audio" object, so finding it
            // proves the clip was played.
            Assert.NotNull(GameObject.Find("One shot audio"));
            NoErrors();
        }

        [Fact]
        public void TheChargedBatonZapsTheBulbAndItCountsAsRecharged()
        {
            var bulb = Make<ChargeBulb>("RechargingBulb", new Vector3(0, 0, 1));
            bulb.gameObject.AddComponent<BoxCollider>();
            (bulb.ElectricEffect, bulb.LitBulb, bulb.Audio) = (Make<ParticleSystem>("Sparks", parent: bulb.transform), Obj("LitBulb", parent: bulb.transform), bulb.gameObject.AddComponent<AudioSource>());
            bulb.Audio.clip = new AudioClip { length = 2 };
            bulb.LitBulb.SetActive(false);
            var ray = Ray(Vector3.zero);
            ray.H_BATON = Obj("H_BATON");
            // One charge is spent by the zap: afterwards ChargePoints drops to 0 and
            // RechargedSites rises to 1.
            ray.ChargePoints = 1;
            // Only the count is read here; the puzzles' own objects are not in this scene.
            ray.HP = Make<HandlePuzzles>("HandlePuzzles");
            // A disabled component receives no Update, so only its counter is used here.
            ray.HP.enabled = false;
            Frames(2);

            Press(KeyCode.E);
            Assert.True(bulb.LitBulb.activeSelf);
            Assert.True(bulb.ElectricEffect.isPlaying && bulb.Audio.isPlaying);
            Assert.Equal(1f, ray.HP.RechargedSites);
            Assert.Equal(0f, ray.ChargePoints);
            Assert.Equal("ChargedBulbYes", bulb.name);
            NoErrors();
        }

        [Theory]
        [InlineData(false, 5f)]
        [InlineData(true, 15f)]
        public void ADroppedObjectThatSoundsIsGoneAfterItsTimer(bool onlyOnce, float timeW)
        {
            var floor = Obj("Floor", tag: "Noice");
            floor.transform.localScale = new Vector3(4, 0.1f, 4);
            floor.AddComponent<BoxCollider>();
            var vase = Obj("Vase", new Vector3(0, 0.2f, 0));
            var sound = Make<SoundTrigger>("VaseSound", parent: vase.transform);
            sound.transform.localPosition = Vector3.zero;
            // The trigger's default unit box, centred at y 0.2, reaches down into the floor's thin
            // box.
            sound.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            (sound.DestroyOnSound, sound.OnlyOnce) = (true, onlyOnce);

            Frames();
            // The object must still exist half a second before the expected time and be gone half
            // a second after it. The expected time is 5 s with OnlyOnce off and 15 s with it on.
            Seconds(timeW - 0.5f);
            Assert.True(sound != null);
            Seconds(1f);
            Assert.True(sound == null);
            // Only the trigger's own object is destroyed; the vase that parents it stays.
            Assert.True(vase != null);
            NoErrors();
        }
    }
}
