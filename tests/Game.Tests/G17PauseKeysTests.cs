/*
 * Tests pausing, the pause menu buttons and key rebinding on the World base. Paused.IsPaused is
 * static and outlives a test, so Dispose clears it. BuildPauseMenu makes the pause manager with
 * inactive pause and key-bind menus and one playing music source. The tests read game time from a
 * moving NavMeshAgent and a music source, check the pause state after Escape, menu buttons or a
 * scene load, and check rebinding through the text, PlayerPrefs and PickRay's key.
 */
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G17: Escape pauses and resumes the game; the pause menu goes back to the menu or restarts; keys are rebound.</summary>
    public class G17PauseKeysTests : World
    {
        Paused pause;
        GameObject menu, keyMenu;
        AudioSource music;

        /// <summary>
        /// Without this reset a test that ends paused would leave the next test starting paused.
        /// </summary>
        public override void Dispose() { Paused.IsPaused = false; base.Dispose(); }

        /// <summary>The pause menu as the game scene holds it, with the music it pauses.</summary>
        void BuildPauseMenu()
        {
            pause = Make<Paused>("PauseManager");
            menu = Obj("PauseMenu"); keyMenu = Obj("KeyBindMenu");
            menu.SetActive(false); keyMenu.SetActive(false);
            pause.pauseMenu = menu; pause.KeyBindMenu = keyMenu;
            music = Make<AudioSource>("Music");
            // A 100-second clip, so the music cannot stop on its own during the test and only the
            // pause stops it.
            music.clip = new AudioClip { name = "music", length = 100 };
            pause.AudiosAffected = new[] { music };
        }

        [Fact]
        public void Escape_PausesTheGame_AndEscapeAgainResumesIt()
        {
            BuildPauseMenu();
            // The agent heading for z 100 serves as a clock of game time: it moves only while the
            // game runs.
            var enemy = Make<NavMeshAgent>("Granny");
            Frames();
            music.Play();
            enemy.SetDestination(new Vector3(0, 0, 100));
            Seconds(1);
            Assert.True(enemy.transform.position.z > 1);

            Input.Tap(KeyCode.Escape);
            Frames();
            float z = enemy.transform.position.z;
            Assert.True(Paused.IsPaused);
            Assert.True(menu.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Seconds(2);
            // With timeScale 0 the agent stays put for two whole seconds.
            Assert.Equal(z, enemy.transform.position.z);
            Assert.False(music.isPlaying);

            // While the key bindings are open, Escape does not resume.
            keyMenu.SetActive(true);
            Input.Tap(KeyCode.Escape);
            Frames();
            Assert.True(Paused.IsPaused);
            // Closing the key menu takes a frame before Escape works again.
            keyMenu.SetActive(false);
            Frames();
            Input.Tap(KeyCode.Escape);
            Frames();
            Assert.False(Paused.IsPaused);
            Assert.False(menu.activeSelf);
            Assert.Equal(1, Time.timeScale);
            Assert.True(music.isPlaying);
            Seconds(1);
            // After resuming it moves more than a unit in one second.
            Assert.True(enemy.transform.position.z > z + 1);
            NoErrors();
        }

        /// <summary>The pause menu's buttons: back to the menu, or restart the run; either unpauses first.</summary>
        [Theory]
        [InlineData("GoToMainMenu", "Menu")]
        [InlineData("RestartP", "Scene")]
        public void PauseMenuButton_LeavesTheScene_Unpaused(string method, string scene)
        {
            // The test scene is loaded first, so the button's later scene load is what clears the
            // pause manager.
            SceneManager.LoadScene("Scene");
            Frames();
            BuildPauseMenu();
            var button = Make<Button>("Button");
            // The cast gives both branches of the conditional a common delegate type, since method
            // groups on their own have none.
            button.onClick.AddListener(method == "RestartP" ? (UnityEngine.Events.UnityAction)pause.RestartP : pause.GoToMainMenu);
            Frames();
            Input.Tap(KeyCode.Escape);
            Frames();
            Assert.True(Paused.IsPaused);
            button.onClick.Invoke();
            Frames();
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            // The pause manager was destroyed with the old scene, so it compares equal to null.
            Assert.True(pause == null);
            Assert.False(Paused.IsPaused);
            Assert.Equal(1, Time.timeScale);
            NoErrors();
        }

        /// <summary>The player rebinds the primary key to G (Return before any key keeps waiting); PickRay then takes G (not E), and the binding holds after a restart.</summary>
        [Fact]
        public void PrimaryKeyRebound_PickRayUsesTheNewKey_AndKeepsItAfterARestart()
        {
            PickRay ray = null;
            GameObject book = null;
            KeyBindManage keys = null;
            // Loading a scene destroys the objects built here, so this local function rebuilds
            // them and reassigns the captured locals after the reload.
            void BuildScene()
            {
                var player = Obj("Player", new Vector3(0, 1, 0), "Player");
                ray = Make<PickRay>("Camera", parent: player.transform);
                ray.transform.localPosition = Vector3.zero;
                ray.Player = player; ray.RaycastDis = 3; ray.LayersIncluded = 1 << 8;
                ray.Ring = Obj("Ring");
                book = ray.H_BO = Obj("H_BO", parent: ray.transform);
                // The book place is on layer 8, matching the ray's mask 1 << 8, and lies 2 units
                // ahead, inside RaycastDis 3.
                Obj("BookPlace", new Vector3(0, 1, 2), parent: null).AddComponent<BoxCollider>().gameObject.layer = 8;
                keys = Make<KeyBindManage>("KeyBindManage");
                keys.PickRay = ray;
                keys.PrimaryText = Make<TextMeshProUGUI>("PrimaryText");
                keys.PressEnterText = Obj("PressEnter");
            }
            BuildScene();
            Frames(2);
            Assert.Equal(KeyCode.E, ray.MainInteract);

            keys.CurrentKeyBindTab = 0;
            // Slot 0 on tab 0 is the primary interact key.
            keys.StartRebind(0);
            Frames();
            Assert.Equal("Press a key...", keys.PrimaryText.text);
            // Return before any key is ignored: the rebind keeps waiting and nothing is saved.
            Input.Tap(KeyCode.Return);
            Frames();
            Assert.True(keys.WaitingForKey);
            Assert.Equal("Press a key...", keys.PrimaryText.text);
            Assert.Equal(KeyCode.E, ray.MainInteract);
            // The lookup falls back to E, so this passes only if nothing other than E has been
            // saved.
            Assert.Equal("E", PlayerPrefs.GetString("PrimaryInt_KEY", "E"));
            Input.Tap(KeyCode.G);
            Frames();
            Assert.Equal("G", keys.PrimaryText.text);
            // Return after G confirms the key, saves it under PrimaryInt_KEY and hands it to
            // PickRay.
            Input.Tap(KeyCode.Return);
            Frames();
            Assert.False(keys.WaitingForKey);
            Assert.Equal("G", PlayerPrefs.GetString("PrimaryInt_KEY"));
            Assert.Equal(KeyCode.G, ray.MainInteract);

            SceneManager.LoadScene("Scene");
            Frames();
            BuildScene();
            Frames(2);
            // The new PickRay reads G back from PlayerPrefs, which survives the scene load.
            Assert.Equal(KeyCode.G, ray.MainInteract);
            Input.Tap(KeyCode.E);
            Frames(2);
            // E now does nothing, and the held book stays active; G then acts on the book place
            // and the held book is hidden.
            Assert.True(book.activeSelf);
            Input.Tap(KeyCode.G);
            Frames(2);
            Assert.False(book.activeSelf);
            NoErrors();
        }
    }
}
