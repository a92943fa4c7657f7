/*
 * Tests the toy capsule, which spends coins on a random item skin, and how a chosen skin later
 * colours that item in the game. Capsule builds a ColorToyCapsule through reflection: every public
 * texture field gets a texture named after the field, and every empty GameObject field gets a
 * hidden model with a renderer. A test can then tell from a texture's name which skin was applied.
 * The tests invoke the insert button, fire the ball clip's third event by SendMessage, and wait
 * out the draw. Then they check coins, saved skin keys, texts, rarity odds and the textures picked
 * in the game.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.M2ShopTests;

namespace Game.Tests
{
    /// <summary>M3 Toy capsule: a coin buys a random item skin in the menu; the chosen skin colours that item in the game.</summary>
    public class M3ToyCapsuleTests : World
    {
        /// <summary>
        /// The tiers run from rarest to commonest; a tier's saved colour number is 10 minus its
        /// index, so Rainbow is 10 and Brown is 1.
        /// </summary>
        static readonly string[] Tiers = { "Rainbow", "Pink", "Purple", "Red", "Yellow", "Orange", "Green", "Blue", "Grey", "Brown" };
        /// <summary>
        /// These are the names used in skin keys; the capsule field for WPKey is named WeaponKey,
        /// as the lookup in the first test shows.
        /// </summary>
        static readonly string[] ItemNames = { "CarKey", "WPKey", "Screwdriver", "Pliers", "ChainCutter" };
        /// <summary>
        /// Every skin key has the form Tier_Item, giving 10 × 5 = 50 keys, for example
        /// "Pink_WPKey".
        /// </summary>
        static string[] AllSkins => Tiers.SelectMany(t => ItemNames.Select(i => t + "_" + i)).ToArray();

        /// <summary>The capsule machine as the menu wires it: its animation, buttons, item models with their skin textures, texts and the Game Jolt menu.</summary>
        static (ColorToyCapsule capsule, Button insert) Capsule(float coins)
        {
            PlayerPrefs.SetFloat("Coins", coins);
            var online = Make<GameJoltMenu>("GameJolt");
            online.UsernameText = Make<TextMeshProUGUI>("Username");
            var c = Make<ColorToyCapsule>("ToyCapsule");
            c.gamejoltMenuScript = online;
            c.AnimatedToyCapsule = c.gameObject.AddComponent<Animation>();
            // The TakeOutBall clip lasts 4 seconds and is the draw animation that the insert
            // button starts.
            c.AnimatedToyCapsule.AddClip(new AnimationClip { name = "TakeOutBall", length = 4f }, "TakeOutBall");
            (c.InvB, c.BackB) = (Obj("InventoryButton"), Obj("BackButton"));
            c.InsertCoin = Obj("InsertCoin");
            var insert = c.InsertCoin.AddComponent<Button>();
            insert.onClick.AddListener(c.AttemptInsertCoin);
            // Every texture field gets a texture named after its field, so the applied skin can be
            // identified by its mainTexture name.
            foreach (var f in typeof(ColorToyCapsule).GetFields())
            {
                // Only GameObject fields that are still null get a hidden model with a
                // MeshRenderer, so objects already assigned above are left as they are.
                if (f.FieldType == typeof(Texture2D)) f.SetValue(c, new Texture2D { name = f.Name });
                else if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null) { var model = Off(f.Name); model.AddComponent<MeshRenderer>(); f.SetValue(c, model); }
            }
            c.ItemText = Make<TextMeshProUGUI>("ItemText");
            c.ItemText.gameObject.SetActive(false);
            // The ball clip's third event shows the item text, spins the item and plays the sparkles.
            var ball = c.gameObject.AddComponent<SoundInitiate>();
            (ball.Audio, ball.ItemText, ball.P) = (c.gameObject.AddComponent<AudioSource>(), c.ItemText.gameObject, c.gameObject.AddComponent<ParticleSystem>());
            ball.ItemSpin = Make<Animation>("SpinningItem");
            ball.ItemSpin.AddClip(new AnimationClip { name = "SpinItem", length = 1f }, "SpinItem");
            c.ColorRarityText = Make<TextMeshProUGUI>("Rarity");
            // TextNotEnough is not assigned by hand; the reflection loop above has already created
            // it as a hidden object.
            c.TextNotEnough.AddComponent<TextManager>();
            // One frame runs the start code of both the capsule and the Game Jolt menu before the
            // test presses anything.
            Frames();
            return (c, insert);
        }

        [Fact]
        public void ACoinBuysARandomSkinThatColoursItsItemInTheGame()
        {
            var (c, insert) = Capsule(1f);
            insert.onClick.Invoke();
            Frames();
            // A draw costs half a coin: 1 becomes 0.5.
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("Coins"));
            // Exactly one of the 50 skin keys should now be saved as 1.
            var won = AllSkins.Where(k => PlayerPrefs.GetInt(k) == 1).ToArray();
            Assert.Single(won);
            string tier = won[0].Split('_')[0], item = won[0].Split('_')[1];
            var model = (GameObject)typeof(ColorToyCapsule).GetField(item == "WPKey" ? "WeaponKey" : item).GetValue(c);
            Assert.True(model.activeSelf);
            // Texture fields spell the grey tier "Gray", so the expected name swaps it, for
            // example "Pliers_Gray" for Grey_Pliers.
            Assert.Equal(item + "_" + (tier == "Grey" ? "Gray" : tier), model.GetComponent<Renderer>().material.mainTexture.name);
            Assert.StartsWith("> " + tier, c.ItemText.text);
            // SoundPlay3 stands in for the ball clip's third event, which should reveal the item
            // text.
            c.gameObject.SendMessage("SoundPlay3");
            Assert.True(c.ItemText.gameObject.activeSelf);
            Assert.False(c.InsertCoin.activeSelf || c.BackB.activeSelf || c.InvB.activeSelf);
            // About 7 seconds after the insert, the buttons are expected back and the model and
            // text hidden; a new skin brings no coin back.
            Seconds(7.1f);
            Assert.True(c.InsertCoin.activeSelf && c.BackB.activeSelf && c.InvB.activeSelf);
            Assert.False(model.activeSelf || c.ItemText.gameObject.activeSelf);
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("Coins"));
            insert.onClick.Invoke();
            Frames();
            // The second draw either adds one new key or repeats the first, in which case
            // DefaultIfEmpty falls back to won[0]; Single fails if more than one is new.
            var second = AllSkins.Where(k => PlayerPrefs.GetInt(k) == 1).Except(won).DefaultIfEmpty(won[0]).Single();
            Assert.False(c.ItemText.gameObject.activeSelf);
            c.gameObject.SendMessage("SoundPlay3");
            Assert.True(c.ItemText.gameObject.activeSelf);
            Assert.StartsWith("> " + second.Split('_')[0], c.ItemText.text);

            // The inventory's colour choice for that item unlocks; the player picks it and plays.
            int colour = 10 - Array.IndexOf(Tiers, tier);
            var choice = Make<Toggle>("Choice_" + won[0]);
            // The choice starts locked; the test expects the menu's start to unlock it because the
            // skin is owned.
            choice.interactable = false;
            var pick = choice.gameObject.AddComponent<ToggleOn_CertainColor>();
            (pick.ItemImage, pick.ItemColoredPref, pick.PrefIntSpecific, pick.SpecificNameForColorPref) = (Make<Image>("ItemImage"), item + "Colour", colour, won[0]);
            pick.SpecificColorChoosen = Color.red;
            var menu = Make<MainMenu>("MainMenu");
            Frames();
            Assert.True(choice.interactable);
            choice.isOn = true;
            Frames();
            Assert.Equal(colour, PlayerPrefs.GetInt(item + "Colour"));
            Assert.Equal(Color.red, pick.ItemImage.color);
            menu.PlayLoad();
            Seconds(3.6f);

            var inGame = Obj(item);
            var skins = inGame.AddComponent<ColorVarietyItems>();
            // A material with a null shader is enough to hold the texture that ColorVarietyItems
            // picks.
            skins.Material = new Material((Shader)null);
            skins.ItemColoredPref = item + "Colour";
            foreach (var f in typeof(ColorVarietyItems).GetFields().Where(f => f.FieldType == typeof(Texture2D)))
                f.SetValue(skins, new Texture2D { name = f.Name });
            var glow = inGame.AddComponent<RainbowGlowCheck>();
            (glow.RainbowGlow, glow.OnlyParent, glow.ItemColoredPref) = (Off("RainbowGlow"), true, item + "Colour");
            Frames();
            Assert.Equal(tier, skins.Material.mainTexture.name);
            // The glow object is expected to show only when the saved colour is Rainbow.
            Assert.Equal(tier == "Rainbow", glow.RainbowGlow.activeSelf);
            NoErrors();
        }

        [Fact]
        public void ARepeatRefundsAQuarterPressesWhileDrawingAreIgnoredAndTooFewCoinsBuyNothing()
        {
            // With all 50 skins owned, every draw is a repeat.
            foreach (var k in AllSkins) PlayerPrefs.SetInt(k, 1);
            var (c, insert) = Capsule(0.5f);
            insert.onClick.Invoke();
            Frames();
            Assert.Equal(0f, PlayerPrefs.GetFloat("Coins"));
            // The repeat sets GiveCoinBack, and after the draw a quarter coin is returned: 0
            // becomes 0.25.
            Assert.True(c.GiveCoinBack);
            // A press during the draw is expected to do nothing, not even show the not-enough
            // text, even though coins are 0.
            insert.onClick.Invoke();
            Frames();
            Assert.False(c.TextNotEnough.activeSelf);
            Seconds(7.1f);
            Assert.Equal(0.25f, PlayerPrefs.GetFloat("Coins"));

            // 0.25 is below the 0.5 cost, so this press shows the not-enough text and does not
            // start the animation.
            insert.onClick.Invoke();
            Frames();
            Assert.True(c.TextNotEnough.activeSelf);
            Assert.False(c.AnimatedToyCapsule.isPlaying);
            Assert.Equal(0.25f, PlayerPrefs.GetFloat("Coins"));
            NoErrors();
        }

        [Fact]
        public void ACompletedColourKeepsATenthOfItsChance()
        {
            // Owning Brown for all five items completes that colour.
            foreach (var i in ItemNames) PlayerPrefs.SetInt("Brown_" + i, 1);
            var (c, _) = Capsule(0f);
            // The completed Brown is expected at 3.4% while Rainbow shows 0.5%.
            Assert.Contains("- Rainbow (0.5%)", c.ColorRarityText.text);
            Assert.Contains("- Brown (3.4%)", c.ColorRarityText.text);
        }

        /// <summary>0 is no colour: white with plain textures (and the component leaves), the NM texture otherwise; 1 to 10 run Brown to Rainbow.</summary>
        [Theory]
        [InlineData(0, 0, "White")]
        [InlineData(0, 1, "NM")]
        [InlineData(3, 0, "Blue")]
        [InlineData(10, 1, "Rainbow")]
        public void TheSavedColourPicksTheItemsTexture(int colour, int textures, string expected)
        {
            PlayerPrefs.SetInt("PliersColour", colour);
            PlayerPrefs.SetInt("Textures", textures);
            var skins = Make<ColorVarietyItems>("Pliers");
            skins.Material = new Material((Shader)null);
            skins.ItemColoredPref = "PliersColour";
            foreach (var f in typeof(ColorVarietyItems).GetFields().Where(f => f.FieldType == typeof(Texture2D)))
                f.SetValue(skins, new Texture2D { name = f.Name });
            // Two frames give the component time to pick its texture, or to remove itself in the
            // White case.
            Frames(2);
            Assert.Equal(expected, skins.Material.mainTexture.name);
            // Unity's overloaded == reports a destroyed component as null, so this checks that
            // only the White case removes the component.
            Assert.Equal(expected == "White", skins == null);
        }
    }
}
