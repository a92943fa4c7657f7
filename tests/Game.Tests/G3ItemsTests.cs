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
            noise.AddComponent<SphereCollider>().isTrigger = true;
            noise.AddComponent<Rigidbody>();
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
            Assert.Equal(6f + 0.4f * (float)System.Math.Cos(46 * Mathf.Deg2Rad), Hand(ray).transform.position.z, 1);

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

        /// <summary>The drop needs room: a wall within 0.6 m ahead stops it, a HoleGrid does not
        /// and brings the drop point in to 0.2 m so the item goes through the grid.</summary>
        [Theory]
        [InlineData(null, true, 0.6f)]
        [InlineData("Wall", false, 0f)]
        [InlineData("HoleGrid", true, 0.2f)]
        public void TheDropNeedsRoomAhead(string ahead, bool drops, float at)
        {
            G2PlayerTests.Floor(0);
            var b = G2PlayerTests.BuildPlayer(Vector3.zero);
            var ray = BuildPickRay(b);
            if (ahead != null) Obj(ahead, new Vector3(0, 1.7f, 0.5f)).AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.1f);
            Hand(ray).SetActive(true); ray.Drop1.SetActive(true);
            Frames(2);
            Assert.Equal(ahead != "Wall", ray.CanDropDis);
            Input.Tap(KeyCode.Space);
            Frames(2);
            Assert.Equal(!drops, Hand(ray).activeSelf);
            Assert.Equal(!drops, ray.Drop1.activeSelf);
            var dropped = Object.FindObjectsOfType<ItemSeedData>();
            Assert.Equal(drops ? 1 : 0, dropped.Length);
            if (drops) Assert.Equal(new Vector3(0, 1.7f, at), dropped[0].transform.position);
            NoErrors();
        }

        /// <summary>A dropped item sounds on the house floor ("golv") and on "Noice" surfaces, and
        /// only the house floor leaves a noise for Granny, one at a time. After water it stays
        /// silent.</summary>
        [Theory]
        [InlineData("golv", 1)]
        [InlineData("Noice", 1)]
        [InlineData("water", 0)]
        public void ALandingItemSoundsByTheSurface(string surface, int noisesAfterTheNextFloor)
        {
            var item = Item("Hammer", new Vector3(0, 3, 0), NoisePrefab());
            G2PlayerTests.Floor(0, 4, surface);
            G2PlayerTests.Floor(0, 4).transform.position = new Vector3(10, -0.5f, 0);
            Frames(2);
            item.transform.position = new Vector3(0, 0.15f, 0);
            Frames(2);
            Assert.Equal(surface == "golv" ? 1 : 0, GameObject.FindGameObjectsWithTag("noiseobject").Length);
            Assert.Equal(surface != "water", GameObject.Find("SoundDropHammer") != null);
            item.transform.position = new Vector3(10, 0.15f, 0);
            Frames(2);
            Assert.Equal(noisesAfterTheNextFloor, GameObject.FindGameObjectsWithTag("noiseobject").Length);
            NoErrors();
        }

        /// <summary>What a body bumps into (the engine's collision messages).</summary>
        sealed class Bumps : MonoBehaviour
        {
            public readonly System.Collections.Generic.List<GameObject> By = new System.Collections.Generic.List<GameObject>();
            void OnCollisionEnter(Collision c) => By.Add(c.gameObject);
        }

        /// <summary>Pieces of a broken floor fall through each other, and bump into each other
        /// again once one has landed on the floor.</summary>
        [Fact]
        public void FallingFloorPieces_BumpEachOtherAgain_OnceOneLands()
        {
            G2PlayerTests.Floor(0);
            var noise = NoisePrefab();
            GameObject a = Item("Plank", new Vector3(0, 3, 0), noise), b = Item("Plank", new Vector3(0.1f, 3, 0), noise);
            var piece = a.AddComponent<FloorPiece>();
            piece.SelfPiece = a.GetComponent<BoxCollider>(); piece.OtherPieces = new Collider[] { b.GetComponent<BoxCollider>() };
            a.transform.Find("Sound").gameObject.AddComponent<FloorPieceCollisionTrigger>().FP = piece;
            var bumps = b.AddComponent<Bumps>();
            Frames(2);
            Assert.Empty(bumps.By);
            a.transform.position = new Vector3(0, 0.15f, 0);
            b.transform.position = new Vector3(0.1f, 0.15f, 0);
            Frames(2);
            Assert.Equal(new[] { a }, bumps.By);
            NoErrors();
        }

        /// <summary>A noise that falls into a NoiseDropCheck is sent back to its respawn point, but
        /// only while the player is in the linked area.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ANoiseInTheDropCheckReturnsWhileThePlayerIsNear(bool playerNear)
        {
            G2PlayerTests.Floor(0, 200);
            G2PlayerTests.BuildPlayer(playerNear ? Vector3.zero : new Vector3(50, 0, 0));
            var area = Obj("NoiseArea", new Vector3(0, 1, 0));
            area.layer = 2;
            area.AddComponent<BoxCollider>().isTrigger = true;
            area.transform.localScale = Vector3.one * 4;
            var check = Obj("NoiseCheck", new Vector3(10, -3, 0)).AddComponent<NoiseDropCheck>();
            check.gameObject.layer = 2;
            check.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            check.RespawnPoint = Obj("NoiseRespawn", new Vector3(0, 0.2f, -3)).transform;
            area.AddComponent<NoisePlayerPresent>().DropCheck = check;
            var noise = Object.Instantiate(NoisePrefab(), new Vector3(10, 2, 0), Quaternion.identity);
            Frames(2);
            noise.transform.position = new Vector3(10, -3, 0);
            Frames(2);
            Assert.Equal(playerNear ? check.RespawnPoint.position : new Vector3(10, -3, 0), noise.transform.position);
            NoErrors();
        }
    }
}
