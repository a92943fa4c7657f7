/*
 * Tests the menu's coin shop: unlock purchases, their prices, the "not enough" feedback, shop
 * paging, and how bought trap options carry into the game scene. Shop seeds a coin balance and
 * wires a MainMenu with its coin text, not-enough text and buy sound. Each test then adds only the
 * unlock objects it checks and invokes the buy methods directly or through buttons. The tests
 * check saved coins, bought keys and which objects become active. Off and Btn are shared helpers
 * that the other test classes import with using static.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>M2 Shop: unlocks bought with coins from the Menu scene, and what the bought trap options place in the game.</summary>
    public class M2ShopTests : World
    {
        /// <summary>
        /// Creates a named object and deactivates it, standing in for menu parts that start hidden
        /// until something is bought or shown.
        /// </summary>
        internal static GameObject Off(string name, Transform parent = null) { var go = Obj(name, parent: parent); go.SetActive(false); return go; }

        /// <summary>
        /// Creates a Button whose onClick calls the given action, so a test can invoke it the way a
        /// player's click would.
        /// </summary>
        internal static Button Btn(string name, UnityAction onClick) { var b = Make<Button>(name); b.onClick.AddListener(onClick); return b; }

        /// <summary>The menu's shop part: coins text, the "not enough" text and the given unlock's option and "purchased" sign.</summary>
        static MainMenu Shop(float coins)
        {
            // Coins are saved before the menu exists so that its start code reads this balance.
            PlayerPrefs.SetFloat("Coins", coins);
            var menu = Make<MainMenu>("MainMenu");
            menu.CoinAmount = Make<TextMeshProUGUI>("CoinAmount");
            menu.TextNotEnough = Off("TextNotEnough");
            // TextManager on the not-enough text is what the tests expect to hide it again after
            // about 2.5 seconds.
            menu.TextNotEnough.AddComponent<TextManager>();
            menu.BuySound = Make<AudioSource>("BuySound");
            // A clip of length 1 gives BuySound something to play, so isPlaying can show that a
            // purchase made a sound.
            menu.BuySound.clip = new AudioClip { length = 1f };
            return menu;
        }

        [Fact]
        public void AnUnlockIsBoughtWithCoinsItsOptionAppearsAndWorks()
        {
            var menu = Shop(10f);
            menu.NMBought = Off("Option_NM");
            menu.NM = menu.NMBought.AddComponent<Toggle>();
            menu.PURCHASEDNM = Off("Purchased_NM");
            var shop = Make<CounterShop>("ShopPages");
            shop.ListNumb = Make<TextMeshProUGUI>("PageNumber");
            (shop.NextB, shop.BackB, shop.L1, shop.L2, shop.L3, shop.L4) = (Obj("Next"), Obj("Back"), Obj("L1"), Obj("L2"), Obj("L3"), Obj("L4"));
            // Inventory starts inactive; the shop paging only needs it to exist.
            shop.Inventory = Off("Inventory");
            var next = Btn("NextButton", shop.Next);
            var buyNM = Btn("Buy_NM", menu.AttemptBuy_NM);
            Frames(2);
            Assert.Equal("10", menu.CoinAmount.text);
            // The four page objects L1 to L4 give the "1 / 4" counter, and the Back button is
            // hidden on the first page.
            Assert.Equal("1 / 4", shop.ListNumb.text);
            Assert.False(shop.BackB.activeSelf);
            Assert.False(menu.NMBought.activeSelf);

            next.onClick.Invoke();
            Frames();
            Assert.Equal("2 / 4", shop.ListNumb.text);
            Assert.True(shop.L2.activeSelf && !shop.L1.activeSelf && shop.BackB.activeSelf);

            buyNM.onClick.Invoke();
            Frames();
            // Buying the NM unlock costs 3 coins: 10 becomes 7, and both the saved value and the
            // coin text follow.
            Assert.Equal(7f, PlayerPrefs.GetFloat("Coins"));
            Assert.Equal("7", menu.CoinAmount.text);
            Assert.True(menu.NMBought.activeSelf && menu.PURCHASEDNM.activeSelf);
            Assert.True(menu.BuySound.isPlaying);
            Assert.False(menu.TextNotEnough.activeSelf);

            menu.NM.isOn = true;
            Frames();
            // Switching the bought NM option on is expected to save Textures as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Textures"));
            NoErrors();
        }

        [Fact]
        public void TooFewCoinsShowTheNotEnoughTextForAWhileAndBuyNothing()
        {
            // 2.5 coins is below the 3 that the NM unlock costs, so the purchase must fail.
            var menu = Shop(2.5f);
            menu.NMBought = Off("Option_NM");
            var buyNM = Btn("Buy_NM", menu.AttemptBuy_NM);
            Frames();
            buyNM.onClick.Invoke();
            Frames();
            Assert.True(menu.TextNotEnough.activeSelf);
            Assert.Equal(2.5f, PlayerPrefs.GetFloat("Coins"));
            Assert.Equal(0, PlayerPrefs.GetInt("NM_BOUGHT"));
            Assert.False(menu.NMBought.activeSelf || menu.BuySound.isPlaying);
            // After 2.5 seconds the not-enough text is expected to be hidden, and another failed
            // attempt should show it again.
            Seconds(2.5f);
            Assert.False(menu.TextNotEnough.activeSelf);
            buyNM.onClick.Invoke();
            Frames();
            Assert.True(menu.TextNotEnough.activeSelf);
            NoErrors();
        }

        [Fact]
        public void HollowCountsOnlyWithImpossibleAndTheShotgunRaisesGrandpa()
        {
            var menu = Shop(50f);
            menu.Difficulty = Make<Slider>("Difficulty");
            menu.Grandpa = Make<Slider>("Grandpa");
            (menu.PURCHASEDIM, menu.PURCHASEDHOL, menu.HolCoverButton) = (Off("PurchasedIM"), Off("PurchasedHOL"), Obj("HolCover"));
            Frames();
            // Before any purchase the difficulty slider stops at 3 and the Grandpa slider at 1.
            Assert.Equal(3f, menu.Difficulty.maxValue);
            Assert.Equal(1f, menu.Grandpa.maxValue);

            // HO bought alone saves its key but leaves the difficulty maximum at 3 and its
            // purchased sign hidden; it only counts once IM is bought too.
            menu.AttemptBuy_HO();
            Frames();
            Assert.Equal(1, PlayerPrefs.GetInt("HO_BOUGHT"));
            Assert.Equal(3f, menu.Difficulty.maxValue);
            Assert.False(menu.PURCHASEDHOL.activeSelf);
            Assert.True(menu.HolCoverButton.activeSelf);

            menu.AttemptBuy_IM();
            menu.AttemptBuy_SH();
            // The slider clamps values to its maximum, so 5 and 2 only stick because the IM and SH
            // purchases raised the maxima.
            menu.Difficulty.value = 5f;
            menu.Grandpa.value = 2f;
            Frames();
            // 50 coins minus HO, IM and SH leaves 15, so the three unlocks cost 35 in total.
            Assert.Equal(15f, PlayerPrefs.GetFloat("Coins"));
            Assert.Equal((5, 2), (PlayerPrefs.GetInt("Diff"), PlayerPrefs.GetInt("Grandpa")));
            Assert.True(menu.PURCHASEDIM.activeSelf && menu.PURCHASEDHOL.activeSelf);
            Assert.False(menu.HolCoverButton.activeSelf);
            NoErrors();
        }

        /// <summary>The Poison Trap and Extra Traps options, bought and switched on in the menu, place their traps in the game.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BoughtTrapOptionsPlaceTheirTrapsInTheGame(bool switchedOn)
        {
            var menu = Shop(10f);
            menu.TrapBought = Off("Option_PoisonTrap");
            menu.Trap = menu.TrapBought.AddComponent<Toggle>();
            menu.ExtrapsBought = Off("Option_ExtraTraps");
            menu.ExTraps = menu.ExtrapsBought.AddComponent<Toggle>();
            Frames();
            menu.AttemptBuy_TRAP();
            menu.AttemptBuy_EXTRAPS();
            Frames();
            // The two trap unlocks together use up exactly the 10 starting coins.
            Assert.Equal(0f, PlayerPrefs.GetFloat("Coins"));
            Assert.True(menu.TrapBought.activeSelf && menu.ExtrapsBought.activeSelf);
            // Both toggles are set together, so one theory row covers the switched-on case and the
            // other the switched-off case.
            menu.Trap.isOn = menu.ExTraps.isOn = switchedOn;
            menu.PlayLoad();
            // Waiting 3.6 seconds after PlayLoad is enough for the game scene, named "Scene", to
            // become active.
            Seconds(3.6f);
            Assert.Equal("Scene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            var om = M4SeedTests.Level();
            var extra = Make<ExtraTrapsLogic>("ExtraTrapsLogic");
            extra.Traps = Off("ExtraTraps");
            Frames();
            Assert.Equal(switchedOn, om.PTrap.activeSelf);
            // When switched on, the poison trap is expected to stand on one of the poison spawn
            // points.
            Assert.Equal(switchedOn, om.SpawnsPoison.Any(s => s.position == om.PTrap.transform.position));
            Assert.False(extra.Traps.activeSelf);
            // The extra traps stay hidden at first and are expected to appear only after about 22
            // seconds, and only when the option is on.
            Seconds(22.1f);
            Assert.Equal(switchedOn, extra.Traps.activeSelf);
            NoErrors();
        }
    }
}
