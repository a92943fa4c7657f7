using System.Collections.Generic;
using GameJolt.API;
using GameJolt.UI;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>M5 Online: the Game Jolt part of the menu: the signed-in name, trophies sent and merged, skins merged with the cloud.</summary>
    public class M5OnlineTests : World
    {
        static GameJoltMenu Online()
        {
            var online = Make<GameJoltMenu>("GameJoltMenu");
            online.UsernameText = Make<TextMeshProUGUI>("Username");
            return online;
        }

        /// <summary>The signed-in user's trophies as the server answers them.</summary>
        static List<int> ServerTrophies() { var ids = new List<int>(); Trophies.Get(t => { foreach (var x in t) ids.Add(x.ID); }); return ids; }

        static string CloudSkins() { string json = null; DataStore.Get("unlocked_skins", false, j => json = j); return json; }

        [Fact]
        public void ASignedInPlayerSeesTheirNameAndTrophiesAndSkinsAreMergedBothWays()
        {
            // Earned on this machine: a door escape and a blue car key skin. Earned elsewhere: the
            // teddy's trophy and a red pliers skin, kept by the server.
            PlayerPrefs.SetInt("EX_Door", 1);
            PlayerPrefs.SetInt("Blue_CarKey", 1);
            var api = GameJoltAPI.SignInForTest("Ann");
            Trophies.Unlock(283414);
            DataStore.Set("unlocked_skins", "{\"skinKeys\":[\"Red_Pliers\"]}", false, null);
            GameJoltAPI.SignOutForTest();

            var ui = Make<GameJoltUI>("GameJoltUI");
            var online = Online();
            var menu = Make<MainMenu>("MainMenu");
            var signIn = M2ShopTests.Btn("SignIn", online.SignInStart);
            Frames(2);
            Assert.Equal("Not signed in", online.UsernameText.text);
            signIn.onClick.Invoke();
            Assert.True(ui.SignInShown);
            GameJoltAPI.SignInForTest("Ann");
            Frames();
            Assert.False(ui.SignInShown);
            Assert.Equal("Signed in as: Ann", online.UsernameText.text);
            Assert.Contains(283693, ServerTrophies());
            Assert.Equal(1, PlayerPrefs.GetInt("SlendrinaUnlock"));
            Assert.Equal(1, PlayerPrefs.GetInt("Red_Pliers"));
            var cloud = JsonUtility.FromJson<CloudSkinData>(CloudSkins()).skinKeys;
            Assert.Equal(new[] { "Red_Pliers", "Blue_CarKey" }, cloud);

            // An achievement earned while the menu is open is sent by MainMenu's own call.
            menu.UnlockTrophy(283700);
            Assert.Contains(283700, ServerTrophies());
            Assert.Same(api, GameJoltAPI.Instance);
            NoErrors();
        }

        [Fact]
        public void WithNoUserSignedInNothingIsSentAndSigningInLaterStillMerges()
        {
            PlayerPrefs.SetInt("NoDie", 1);
            var online = Online();
            Frames(2);
            Assert.Equal("Not signed in", online.UsernameText.text);
            Assert.False(online.sessionSynced);
            Make<MainMenu>("MainMenu").UnlockTrophy(283418);
            online.SkinToCloud("Pink_WPKey");
            Frames();
            Assert.Null(GameJoltAPI.Instance);

            // The trophy window closes six seconds after the menu starts; a later sign-in merges
            // the cloud but sends no trophies.
            Seconds(6f);
            Assert.False(online.AvailableToTrophy);
            PlayerPrefs.SetInt("Pink_WPKey", 1);
            GameJoltAPI.SignInForTest("Bo");
            Frames();
            Assert.True(online.sessionSynced);
            Assert.Empty(ServerTrophies());
            Assert.Equal(new[] { "Pink_WPKey" }, JsonUtility.FromJson<CloudSkinData>(CloudSkins()).skinKeys);

            GameJoltAPI.SignOutForTest();
            Frames();
            Assert.Equal("Not signed in", online.UsernameText.text);
            Assert.False(online.sessionSynced);
            NoErrors();
        }

        /// <summary>A cloud record that reads as null or without its list is left as it is and changes nothing here.</summary>
        [Theory]
        [InlineData("null")]
        [InlineData("{\"skinKeys\":null}")]
        public void ABrokenCloudSkinRecordChangesNothing(string json)
        {
            PlayerPrefs.SetInt("Grey_Pliers", 1);
            GameJoltAPI.SignInForTest("Cy");
            DataStore.Set("unlocked_skins", json, false, null);
            var online = Online();
            Frames(2);
            Assert.True(online.sessionSynced);
            Assert.Equal(json, CloudSkins());
            online.SkinToCloud("Red_CarKey");
            Assert.Equal(json, CloudSkins());
            NoErrors();
        }
    }
}
