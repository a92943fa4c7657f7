/*
 * Tests how MainMenu loads, defaults, links and saves its options through PlayerPrefs. BuildMenu
 * wires a MainMenu with the toggles, sliders and text it reads and keeps it in the shared menu
 * field. Each test seeds PlayerPrefs before building, steps frames so the menu's start code runs,
 * and then checks both the widgets and the saved keys. Some tests then change a widget and step
 * again to check that the change is saved and that linked options are locked or unlocked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class M1OptionsTests : World
    {
        /// <summary>
        /// Set by BuildMenu so the tests can read the widgets after building; each test rebuilds
        /// it.
        /// </summary>
        MainMenu menu;

        /// <summary>
        /// Creates only the widgets these option tests read; every reference is assigned before any
        /// frame runs, so the menu sees them all on its first update.
        /// </summary>
        MainMenu BuildMenu()
        {
            menu = Make<MainMenu>("MainMenu");
            menu.NM = Make<Toggle>("NM");
            menu.Dark = Make<Toggle>("Dark");
            menu.Granny = Make<Toggle>("Granny");
            menu.ExtraLocks = Make<Toggle>("ExtraLocks");
            menu.Extras = Make<Toggle>("Extras");
            menu.Music = Make<Toggle>("Music");
            menu.MusicG = Obj("MusicG");
            menu.Difficulty = Make<Slider>("Difficulty");
            // Whole numbers keep the difficulty on integer steps, which the Diff key and
            // difficulty label depend on.
            menu.Difficulty.wholeNumbers = true;
            menu.VersionControl = Make<Slider>("Version");
            // A maximum of 8 lets the saved version 5 load as is and lets ExtrasNeedVersionEight
            // move the slider to 8.
            menu.VersionControl.maxValue = 8;
            menu.Volume = Make<Slider>("Volume");
            menu.Diff_Text = Make<TMP_Text>("Diff_Text");
            return menu;
        }

        [Fact]
        public void SavedOptionsAreLoadedAndChangesAreSaved()
        {
            // NewPlayerJoin = 1 marks this as a returning player, so the seeded values are read
            // instead of replaced by the first-launch defaults.
            PlayerPrefs.SetInt("NewPlayerJoin", 1);
            PlayerPrefs.SetInt("Diff", 2);
            PlayerPrefs.SetInt("Music", 1);
            PlayerPrefs.SetInt("CURVERSION", 5);
            BuildMenu();
            Frames(2);
            Assert.Equal(2, menu.Difficulty.value);
            Assert.Equal(5, menu.VersionControl.value);
            Assert.True(menu.Music.isOn);
            Assert.True(menu.MusicG.activeSelf);
            // A saved difficulty of 2 is expected to show as "Hard"; the purchases test shows that
            // 5 shows as "Hollow".
            Assert.Equal("Difficulty - Hard", menu.Diff_Text.text);

            menu.Music.isOn = false;
            Frames(1);
            // GetInt is given a default of 1, so reading 0 proves the toggle change actually wrote
            // the key.
            Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
            Assert.False(menu.MusicG.activeSelf);
            NoErrors();
        }

        [Fact]
        public void FirstLaunchWritesTheDefaults()
        {
            // With PlayerPrefs empty the menu is expected to write its defaults: difficulty 1,
            // Granny on, version 8 and the string key checked below.
            BuildMenu();
            Frames(1);
            Assert.Equal(1, PlayerPrefs.GetInt("NewPlayerJoin"));
            Assert.Equal(1, menu.Difficulty.value);
            Assert.True(menu.Granny.isOn);
            Assert.Equal(8, PlayerPrefs.GetInt("CURVERSION"));
            Assert.Equal("E", PlayerPrefs.GetString("PrimaryInt_KEY"));
        }

        [Fact]
        public void ExtremeAndAboveLockGrannyExtraLocksAndDarkOn()
        {
            PlayerPrefs.SetInt("NewPlayerJoin", 1);
            BuildMenu();
            Frames(1);
            Assert.False(menu.Dark.isOn);
            // Difficulty 3 is the Extreme step; setting it should force Granny, ExtraLocks and
            // Dark on, lock them, save EL and Dark as 1, and switch on fog.
            menu.Difficulty.value = 3;
            Frames(1);
            foreach (var t in new[] { menu.Granny, menu.ExtraLocks, menu.Dark })
            {
                Assert.True(t.isOn);
                Assert.False(t.interactable);
            }
            Assert.Equal(1, PlayerPrefs.GetInt("EL"));
            Assert.Equal(1, PlayerPrefs.GetInt("Dark"));
            Assert.True(RenderSettings.fog);
            // Below Extreme they stay on but are editable again.
            menu.Difficulty.value = 2;
            Frames(1);
            Assert.True(menu.Dark.isOn && menu.Dark.interactable);
        }

        [Fact]
        public void DifficultyAboveExtremeNeedsThePurchases()
        {
            PlayerPrefs.SetInt("NewPlayerJoin", 1);
            // A saved difficulty of 5 without the purchase keys is expected to be clamped back to
            // 3 and saved as 3.
            PlayerPrefs.SetInt("Diff", 5);
            BuildMenu();
            Frames(1);
            Assert.Equal(3, PlayerPrefs.GetInt("Diff"));

            // After Engine.Reset the same saved 5 is tried again, this time with both purchase
            // keys set, and it is expected to load unchanged.
            Engine.Reset();
            PlayerPrefs.SetInt("Diff", 5);
            PlayerPrefs.SetInt("IM_BOUGHT", 1);
            PlayerPrefs.SetInt("HO_BOUGHT", 1);
            BuildMenu();
            Frames(1);
            Assert.Equal(5, menu.Difficulty.value);
            Assert.Equal("Difficulty - Hollow", menu.Diff_Text.text);
        }

        [Fact]
        public void ExtrasNeedVersionEight()
        {
            PlayerPrefs.SetInt("NewPlayerJoin", 1);
            PlayerPrefs.SetInt("Extras", 1);
            // Version 7 is below the required 8, so the saved Extras value is expected to be
            // cleared to 0 and the toggle turned off and locked.
            PlayerPrefs.SetInt("CURVERSION", 7);
            BuildMenu();
            Frames(1);
            Assert.False(menu.Extras.isOn);
            Assert.False(menu.Extras.interactable);
            Assert.Equal(0, PlayerPrefs.GetInt("Extras"));
            // Raising the version slider to 8 is expected to make Extras editable again after one
            // frame.
            menu.VersionControl.value = 8;
            Frames(1);
            Assert.True(menu.Extras.interactable);
        }

        [Fact]
        public void NightmareFogIsAnOptionThatNeedsNightmareTextures()
        {
            PlayerPrefs.SetInt("NewPlayerJoin", 1);
            PlayerPrefs.SetInt("NightmareFog", 1);
            BuildMenu();
            var rows = Obj("Rows");
            // Lights sits under a Rows parent because the menu is expected to create an
            // Option_NightmareFog toggle beside it; Find on that parent fetches it.
            menu.Lights = Obj("Option_Lights", parent: rows.transform).AddComponent<RectTransform>().gameObject.AddComponent<Toggle>();
            Frames(1);
            var fog = rows.transform.Find("Option_NightmareFog").GetComponent<Toggle>();
            Assert.False(fog.isOn);
            Assert.False(fog.interactable);
            // A saved NightmareFog of 1 is dropped to 0 while NM is off; turning NM on should make
            // the fog toggle usable.
            Assert.Equal(0, PlayerPrefs.GetInt("NightmareFog"));
            menu.NM.isOn = true;
            Frames(1);
            fog.isOn = true;
            Frames(1);
            Assert.Equal(1, PlayerPrefs.GetInt("NightmareFog"));
            // Turning the fog option on is expected to save LightsHouse as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("LightsHouse"));
        }

        [Fact]
        public void VolumeIsRestoredAndSaved()
        {
            PlayerPrefs.SetInt("NewPlayerJoin", 1);
            PlayerPrefs.SetFloat("Volume", 0.25f);
            BuildMenu();
            Frames(1);
            // The saved volume is expected to reach both AudioListener.volume and the slider on
            // start.
            Assert.Equal(0.25f, AudioListener.volume);
            Assert.Equal(0.25f, menu.Volume.value);
            menu.Volume.value = 0.75f;
            // No frame is stepped here, so the test expects the slider's change handler to save
            // and apply the volume during the assignment itself.
            Assert.Equal(0.75f, PlayerPrefs.GetFloat("Volume"));
            Assert.Equal(0.75f, AudioListener.volume);
        }
    }
}
