using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>G3 Items: look at an item, pick it up, carry it, drop it; a dropped item makes a
    /// noise.</summary>
    public class G3ItemsTests : World
    {
        const int ItemLayer = 8, DoorLayer = 9;

        /// <summary>A prefab: an object kept under an inactive holder, so it runs nothing and is
        /// found by nothing, while Instantiate makes active copies of it.</summary>
        public static GameObject Prefab(string name, string tag = null)
        {
            var holder = GameObject.Find("Prefabs") ?? Obj("Prefabs");
            holder.SetActive(false);
            return Obj(name, default, tag, holder.transform);
        }

        /// <summary>A pickable item as the level holds it: on the Item layer with a box, a
        /// Rigidbody and ItemSeedData naming it, and a "Sound" child whose SoundTrigger makes the
        /// drop noise (a sound and, on a "golv" floor, Granny's noise object) each time it lands.</summary>
        public static GameObject Item(string itemName, Vector3 at, GameObject noise, Transform parent = null)
        {
            var item = Obj(itemName, at, null, parent);
            item.layer = ItemLayer;
            item.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
            item.AddComponent<Rigidbody>();
            item.AddComponent<ItemSeedData>().itemName = itemName;
            var sound = Obj("Sound", at, null, item.transform);
            sound.AddComponent<BoxCollider>().isTrigger = true;
            sound.GetComponent<BoxCollider>().size = Vector3.one * 0.35f;
            sound.AddComponent<AudioSource>();
            var st = sound.AddComponent<SoundTrigger>();
            st.Sounds = new[] { new AudioClip { name = "Thud", length = 0.5f } };
            st.NoiseOBJ_Granny = noise;
            return item;
        }

        /// <summary>Granny's noise object prefab: tagged "noiseobject", one alive at a time.</summary>
        public static GameObject NoisePrefab()
        {
            var noise = Prefab("NoiseGranny", "noiseobject");
            noise.AddComponent<NoisyDrop>().AppliedTagName = "noiseobject";
            return noise;
        }

        /// <summary>PickRay as the scene holds it: on an object named "PickRay" at the player's
        /// camera (so the camera's pitch aims its ray), reaching 2.5 m on the Item and Door layers;
        /// walls on the Default layer within 0.6 m stop a drop. The drop point sits 0.6 m ahead
        /// (0.2 m when a HoleGrid is close). Inventory knows the hammer (ItemSpawn index 14), whose
        /// hand model is under the camera, and drops it as the ItemDrop prefab. Keys come from
        /// KeyBindManage (E picks, Space drops). Ring, Drop1 and the item name are UI objects.</summary>
        public static PickRay BuildPickRay(G2PlayerTests.Body b, GameObject noise = null)
        {
            var ray = Obj("PickRay", b.Cam.position, null, b.Cam).AddComponent<PickRay>();
            ray.transform.localRotation = Quaternion.identity;
            ray.Player = b.Player;
            ray.RaycastDis = 2.5f; ray.RaycastCheckItemDis = 0.6f;
            ray.LayersIncluded = (1 << ItemLayer) | (1 << DoorLayer); ray.GunLayers = 1;
            Transform Point(string n, float ahead)
            {
                var t = Obj(n, default, null, ray.transform).transform;
                t.localPosition = new Vector3(0, 0, ahead);
                return t;
            }
            ray.DropP = Point("DropPoint", 0.6f); ray.DropPointNormalPos = Point("DropPointNormal", 0.6f); ray.DropPointGridsPos = Point("DropPointGrids", 0.2f);
            ray.Ring = Obj("Ring"); ray.Ring.SetActive(false);
            ray.Drop1 = Obj("DropButton"); ray.Drop1.SetActive(false);
            ray.T_HighlightItem = Make<TMP_Text>("ItemName").gameObject; ray.T_HighlightItem.SetActive(false);

            var drop = Prefab("ItemDrop");
            var spawn = drop.AddComponent<ItemSpawn>();
            spawn.hammer = Item("Hammer", default, noise ?? NoisePrefab(), drop.transform);
            spawn.hammer.SetActive(false);
            spawn.fuse = Obj("Fuse", default, null, drop.transform); spawn.fuse.SetActive(false);
            ray.ItemDrop = drop;

            var hand = Obj("H_Hammer", b.Cam.position + b.Cam.forward * 0.4f, null, b.Cam);
            hand.SetActive(false);
            ray.Inventory = Make<Inventory>("Inventory");
            ray.Inventory.ItemsPrefab = drop;
            ray.Inventory.ItemDefs.Add(new ItemDefs { itemName = "Hammer", handObject = hand, dropPoint = ray.DropP, textHighlighted = "Hammer", itemInt = 14 });
            b.Keys.PickRay = ray;
            return ray;
        }

        /// <summary>Turns the player's view with the mouse: pitch down by the degrees given.</summary>
        static void LookDown(float degrees)
        {
            Input.SetAxis("Mouse Y", -1);
            Frames(Mathf.RoundToInt(degrees / 2f));
            Input.SetAxis("Mouse Y", 0);
        }

        static GameObject Hand(PickRay ray) => ray.Inventory.ItemDefs[0].handObject;

        [Fact]
        public void TheHammerLookedAtIsPickedWithE_CarriedAndDroppedWithSpace_AndLandsWithANoise()
        {
            G2PlayerTests.Floor(0);
            var b = G2PlayerTests.BuildPlayer(Vector3.zero);
            var ray = BuildPickRay(b);
            var hammer = Item("Hammer", new Vector3(0, 0.2f, 1.55f), ray.Inventory.ItemsPrefab.GetComponent<ItemSpawn>().hammer.GetComponentInChildren<SoundTrigger>(true).NoiseOBJ_Granny);
            Frames(2);
            Assert.False(ray.Ring.activeSelf);
            LookDown(46);
            Frames();
            Assert.True(ray.Ring.activeSelf);
            Assert.Equal("Hammer", ray.T_HighlightItem.GetComponent<TMP_Text>().text);

            Input.Tap(KeyCode.E);
            Frames(2);
            Assert.True(hammer == null);
            Assert.True(Hand(ray).activeSelf && ray.Drop1.activeSelf);
            Assert.False(ray.Ring.activeSelf);

            Input.SetAxis("Vertical", 1);
            Seconds(1);
            Input.SetAxis("Vertical", 0);
            Assert.Equal(6f + 0.4f * Mathf.Cos(46 * Mathf.Deg2Rad), Hand(ray).transform.position.z, 1);

            Input.Tap(KeyCode.Space);
            Frames(2);
            Assert.False(Hand(ray).activeSelf || ray.Drop1.activeSelf);
            var dropped = Object.FindObjectsOfType<ItemSeedData>().Single().gameObject;
            Assert.Null(dropped.transform.parent);
            Assert.Equal(ray.DropP.position, dropped.transform.position);
            Assert.True(dropped.GetComponent<Rigidbody>().linearVelocity.magnitude > 0);
            Assert.Empty(GameObject.FindGameObjectsWithTag("noiseobject"));

            dropped.transform.position = new Vector3(dropped.transform.position.x, 0.15f, dropped.transform.position.z);
            Frames();
            var noise = GameObject.FindGameObjectsWithTag("noiseobject").Single();
            Assert.Equal(dropped.transform.position, noise.transform.position);
            Assert.NotNull(GameObject.Find("SoundDropHammer"));
            NoErrors();
        }
    }
}
