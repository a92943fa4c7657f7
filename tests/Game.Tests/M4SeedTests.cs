/*
 * Checks that a seed typed in the main menu is stored in PlayerPrefs and then decides where the
 * game scene puts its puzzle items. SeedMenu buys and turns on the seed option, TypeSeed takes the
 * seed panel through a click, typing and Return, and Play loads the game scene. PlayGame builds
 * the scene's ObjectsManager with a SeedManager and steps frames so setup runs against the saved
 * prefs. Engine.Reset between games clears the scene but leaves prefs, which is how one saved seed
 * is replayed. Other tests cover empty or bad input, random seeds, an extra unnamed slot, item
 * variety spots and compartments.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.M2ShopTests;

namespace Game.Tests
{
    /// <summary>M4 Seed: a seed typed in the menu is saved, and the game places the puzzle items from it.</summary>
    public class M4SeedTests : World
    {
        /// <summary>
        /// The game scene's ObjectsManager as the scene wires it: every object it sets up (inactive until
        /// an option turns it on), every spot (two where it picks among spots) and the two remote rats.
        /// </summary>
        internal static ObjectsManager Level()
        {
            // Fills every public field by its type through reflection, so new fields of these
            // types are wired without changing this helper. Fields of other types stay unset.
            var om = Make<ObjectsManager>("ObjectsManager");
            // Shared counter that gives each spot its own x, so no two spots share a position. For
            // example, a first Transform field gets x 0 and a following Transform[] gets x 1 and 2
            // at height 5.
            int x = 0;
            foreach (var f in typeof(ObjectsManager).GetFields())
            {
                if (f.FieldType == typeof(GameObject)) f.SetValue(om, Off(f.Name));
                else if (f.FieldType == typeof(Transform)) f.SetValue(om, Obj(f.Name, new Vector3(x++, 0, 0)).transform);
                else if (f.FieldType == typeof(Transform[])) f.SetValue(om, new[] { Obj(f.Name, new Vector3(x++, 5, 0)).transform, Obj(f.Name, new Vector3(x++, 5, 0)).transform });
                else if (f.FieldType == typeof(GameObject[])) f.SetValue(om, new GameObject[0]);
                else if (f.FieldType == typeof(RemoteRat)) f.SetValue(om, Make<RemoteRat>(f.Name));
            }
            return om;
        }

        /// <summary>
        /// Six items; the setup below has room for seven: three puzzle slots plus two rooms taking
        /// at most two each, so every item can be placed.
        /// </summary>
        static readonly string[] Items = { "Key", "Hammer", "Pliers", "Melon", "Stick", "Book" };

        /// <summary>
        /// Runs the game scene's setup with the saved prefs: ObjectsManager turns on the seed system that
        /// holds a SeedManager with six items, three puzzle slots (the door needs the key, the chest the
        /// hammer, plus any extra slots given) and two rooms of free spots. Returns where each item was placed.
        /// </summary>
        static (SeedManager seed, Vector3[] places) PlayGame(params PuzzleDef[] extraSlots)
        {
            var om = Level();
            var sm = om.Seed_Main.AddComponent<SeedManager>();
            foreach (var name in Items)
            {
                // Each item starts inactive, so the later check that all are active shows setup
                // placed them.
                var item = Off(name);
                item.AddComponent<ItemSeedData>().itemName = name;
                item.AddComponent<Rigidbody>();
                sm.allItems.Add(item);
            }
            // Slots sit at z 10, 20 and 30 and room spots at z 50, so a position tells which kind
            // of spot an item got.
            PuzzleDef Puzzle(string name, float z, params string[] needs) =>
                new PuzzleDef { puzzleName = name, spawnPoint = Obj("Slot_" + name, new Vector3(0, 1, z)).transform, requiredItemNames = needs.ToList() };
            // The drawer needs no item. Only the door and the chest are tied to an item.
            sm.puzzleDefs.AddRange(new[] { Puzzle("Door", 10, "Key"), Puzzle("Chest", 20, "Hammer"), Puzzle("Drawer", 30) });
            sm.puzzleDefs.AddRange(extraSlots);
            sm.requiredEscapeItemNames.Add("Key");
            // Each room has three free spots along x 0 to 2 at its own height, and takes two
            // items.
            SpawnArea Room(string name, float y) => new SpawnArea
            {
                areaName = name, maxItems = 2,
                freeSpots = Enumerable.Range(0, 3).Select(i => Obj(name + i, new Vector3(i, y, 50)).transform).ToArray()
            };
            sm.spawnAreas = new[] { Room("Kitchen", 1), Room("Attic", 9) };
            // Three frames let ObjectsManager react to the prefs and SeedManager do its placing.
            Frames(3);
            Assert.True(om.SeedStuff.activeSelf && om.Seed_Main.activeSelf);
            // Positions follow allItems order, so comparing two arrays compares item by item.
            return (sm, sm.allItems.Select(i => i.transform.position).ToArray());
        }

        /// <summary>The menu with the bought seed option: the seed button and the seed panel's field, random toggle and buttons.</summary>
        static (MainMenu menu, Menu_Seed ms, Button seedButton) SeedMenu()
        {
            // Coins are set before the buy, so AttemptBuy_FLASH has something to spend.
            PlayerPrefs.SetFloat("Coins", 15f);
            var menu = Make<MainMenu>("MainMenu");
            menu.FlashBought = Off("Option_Seeds");
            menu.Flash = menu.FlashBought.AddComponent<Toggle>();
            menu.SeedButton = Off("SeedButton");
            menu.SliderPreset = Obj("SliderPreset");
            var ms = menu.MS = Make<Menu_Seed>("SeedPanel");
            ms.SeedInput = Make<TMP_InputField>("SeedInput");
            ms.RandomToggle = Make<Toggle>("RandomSeed");
            ms.SavingOrNo = Off("SavingOrNo");
            var seedButton = menu.SeedButton.AddComponent<Button>();
            seedButton.onClick.AddListener(ms.BeginTypingSeed);
            Frames();
            menu.AttemptBuy_FLASH();
            Frames();
            // Turning the bought option on is what shows the seed button and hides the slider
            // preset, as the next asserts check.
            menu.Flash.isOn = true;
            Frames();
            Assert.True(menu.SeedButton.activeSelf);
            Assert.False(menu.SliderPreset.activeSelf);
            return (menu, ms, seedButton);
        }

        /// <summary>The player turns random seeds off, clicks the seed button, types the text and presses Return.</summary>
        static void TypeSeed(Menu_Seed ms, Button seedButton, string typed)
        {
            // Random seeds must be off first; with them on, a click does not start typing.
            ms.RandomToggle.isOn = false;
            seedButton.onClick.Invoke();
            Frames();
            Assert.True(ms.IsTypingSeed && ms.SeedInput.isFocused && ms.SavingOrNo.activeSelf);
            ms.SeedInput.text = typed;
            // Return ends typing. Two frames let the panel save and lock the field before the
            // checks.
            Input.Tap(KeyCode.Return);
            Frames(2);
            Assert.False(ms.IsTypingSeed || ms.SeedInput.interactable || ms.SavingOrNo.activeSelf);
        }

        static void Play(MainMenu menu)
        {
            menu.PlayLoad();
            // Waits out the scene load so the active scene has switched.
            Seconds(3.6f);
            Assert.Equal("Scene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ATypedSeedIsSavedAndTheSameSeedPlacesTheItemsInTheSamePlaces()
        {
            var (menu, ms, seedButton) = SeedMenu();
            Assert.True(ms.RandomToggle.isOn);
            // With nothing saved yet, random seeds are on and the field shows 0.
            Assert.Equal("0", ms.SeedInput.text);
            TypeSeed(ms, seedButton, "12345");
            // Typing also saves RandomSeed as 0, the toggle's off state.
            Assert.Equal(12345, PlayerPrefs.GetInt("GameSeed"));
            Assert.Equal(0, PlayerPrefs.GetInt("RandomSeed"));
            Play(menu);
            Assert.Equal(1, PlayerPrefs.GetInt("FlashL"));
            var (sm, first) = PlayGame();
            Assert.Equal(12345, sm.Seed);
            Assert.False(sm.DetectCircularDependencies());
            Assert.True(sm.ValidatePuzzleDependencies());
            // Every place an item may take: three slot positions plus six room spots, nine in all.
            var spots = sm.puzzleDefs.Select(p => p.spawnPoint.position).Concat(sm.spawnAreas.SelectMany(a => a.freeSpots.Select(t => t.position))).ToList();
            Assert.All(first, p => Assert.Contains(p, spots));
            // No two items share a spot.
            Assert.Equal(first.Length, first.Distinct().Count());
            Assert.All(sm.allItems, i => Assert.True(i.activeSelf));
            NoErrors();

            // Only the scene is cleared, so the same saved seed 12345 must give the same
            // positions.
            Engine.Reset();
            Assert.Equal(first, PlayGame().places);

            Engine.Reset();
            var (menu2, ms2, seedButton2) = SeedMenu();
            // A fresh menu fills the field with the saved seed.
            Assert.Equal("12345", ms2.SeedInput.text);
            TypeSeed(ms2, seedButton2, "777");
            Play(menu2);
            // Seed 777 places at least one item differently from 12345.
            Assert.NotEqual(first, PlayGame().places);
            NoErrors();
        }

        [Theory]
        [InlineData("")]
        [InlineData("-")]
        public void AnEmptyOrBadSeedIsSavedAsZero(string typed)
        {
            // A stale seed of 55, so reading 0 afterwards shows the bad input was saved over it.
            PlayerPrefs.SetInt("GameSeed", 55);
            var (menu, ms, seedButton) = SeedMenu();
            TypeSeed(ms, seedButton, typed);
            Assert.Equal(0, PlayerPrefs.GetInt("GameSeed"));
            Play(menu);
            Assert.Equal(0, PlayGame().seed.Seed);
            NoErrors();
        }

        [Fact]
        public void WithRandomSeedsOnTypingIsRefusedAndEachGameDrawsItsOwnSeed()
        {
            PlayerPrefs.SetInt("GameSeed", 55);
            var (menu, ms, seedButton) = SeedMenu();
            // The toggle is still on from the start, so this click is refused.
            seedButton.onClick.Invoke();
            Frames();
            Assert.False(ms.IsTypingSeed || ms.SeedInput.interactable);
            Assert.Equal(1, PlayerPrefs.GetInt("RandomSeed"));
            Play(menu);
            var seeds = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                Engine.Reset();
                var (sm, _) = PlayGame();
                Assert.False(sm.DetectCircularDependencies());
                seeds.Add(sm.Seed);
            }
            // Three games with random seeds must draw at least two different seeds, and none may
            // reuse the stale 55.
            Assert.True(seeds.Distinct().Count() > 1);
            Assert.DoesNotContain(55, seeds);
            NoErrors();
        }

        /// <summary>A slot without a name that no item is meant for still takes an item, and every item is placed.</summary>
        [Fact]
        public void AnUnnamedSlotMeantForNoItemStillGetsOneAndEveryItemIsPlaced()
        {
            // These prefs are set directly, in place of going through the menu.
            PlayerPrefs.SetInt("CURVERSION", 8);
            PlayerPrefs.SetInt("FlashL", 1);
            // An empty name and an allowed item, Lamp, that is not one of the six items.
            var shelf = new PuzzleDef { puzzleName = "", spawnPoint = Obj("Slot_Shelf", new Vector3(0, 1, 40)).transform, allowedItemNames = { "Lamp" } };
            var (sm, places) = PlayGame(shelf);
            // Some item must land on the shelf's position.
            Assert.Contains(shelf.spawnPoint.position, places);
            Assert.Equal(places.Length, places.Distinct().Count());
            Assert.All(sm.allItems, i => Assert.True(i.activeSelf));
            NoErrors();
        }

        /// <summary>With item variety on, an item starts at one of its spots; with it off, at the first spot.</summary>
        [Fact]
        public void VarietyMovesAnItemToOneOfItsSpotsAndVarietyOffToTheFirst()
        {
            var spots = Enumerable.Range(1, 3).Select(i => Obj("Spot" + i, new Vector3(i, 0, 9)).transform).ToArray();
            var hammer = Obj("Hammer");
            hammer.AddComponent<SpawnItemVariety>().RepositionSpots = spots;
            Frames();
            Assert.Contains(hammer.transform.position, spots.Select(t => t.position));
            // Set after the hammer was placed, so only the pliers see variety turned off.
            PlayerPrefs.SetInt("VARIETYOFF", 1);
            var pliers = Obj("Pliers");
            pliers.AddComponent<SpawnItemVariety>().RepositionSpots = spots;
            Frames();
            Assert.Equal(spots[0].position, pliers.transform.position);
            NoErrors();
        }

        /// <summary>A seeded item dropped into a compartment stays there when it is the compartment's own; another is sent away.</summary>
        [Theory]
        [InlineData("Key", true)]
        [InlineData("Melon", false)]
        public void ACompartmentKeepsOnlyItsOwnItem(string name, bool kept)
        {
            // Compartment at the origin whose trigger accepts only the Key name.
            var slot = Make<CompartmentItemSetup>("Compartment", new Vector3(0, 0, 0));
            slot.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            slot.SpecificTags = new[] { "Key" };
            slot.RedirectPosition = Obj("Redirect", new Vector3(9, 0, 0)).transform;
            var item = Obj(name, new Vector3(0, 5, 0));
            item.layer = LayerMask.NameToLayer("Item");
            item.AddComponent<ItemSeedData>().itemName = name;
            item.AddComponent<BoxCollider>();
            var body = item.AddComponent<Rigidbody>();
            // Kinematic so gravity does not move it. Its position is set after a frame to put it
            // inside the trigger.
            body.isKinematic = true;
            Frames();
            item.transform.position = new Vector3(0, 0.5f, 0);
            Frames(2);
            Assert.Equal(kept, item.transform.parent == slot.transform);
            Assert.Equal(kept, slot.PlacedItemIn);
            // A kept item stays where it was dropped. Any other item is moved to the redirect
            // point at x 9.
            Assert.Equal(kept ? new Vector3(0, 0.5f, 0) : new Vector3(9, 0, 0), item.transform.position);
            // Only a kept item stays kinematic; a sent-away item has it turned off.
            Assert.Equal(kept, body.isKinematic);
            NoErrors();
        }
    }
}
