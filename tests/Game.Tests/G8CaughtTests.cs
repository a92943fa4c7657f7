/*
 * Drives Granny's catch from start to finish on the House scene. Caught puts Granny six units from
 * the player, so her first look after the day's opening finds him. The first test follows a catch
 * through the death into day 2. The second checks which day counts as the last one, then walks the
 * game over sequence to the Menu scene. The third catches a player seen getting into a bed or a
 * coffin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class G8CaughtTests : World
    {
        /// <summary>Granny 6 units ahead of the player, who is seen as she spawns; the player's
        /// ragdoll prefab and the spot the new day puts him back on (behind a wall).</summary>
        static House Caught(out GameObject ragdoll)
        {
            PlayerPrefs.SetInt("Diff", 1);
            PlayerPrefs.SetInt("Granny", 1);
            var h = new House(player: House.At(0, 6), granny: House.At(0, 0));
            // The wall spans x -15 to 15 at z -6, so the BedSpot at z -10 lies behind it as seen
            // from Granny at the origin, and day 2 starts with her walking rather than chasing.
            House.Box("Wall", new Vector3(0, 1.5f, -6), new Vector3(30, 3, 0.5f));
            h.Days.PositionPlayerBack = House.Point("BedSpot", House.At(0, -10));
            ragdoll = h.Prefab("RagdollPlayer");
            ragdoll.AddComponent<RagdollPL>().RagdollParent = ragdoll;
            h.Status.RagdollPlayer = ragdoll;
            h.Status.SpawnRagdollPos2 = House.Point("RagdollSpot", House.At(0, 6));
            return h;
        }

        [Fact]
        public void A_catch_plays_the_jumpscare_kills_the_player_and_day_2_begins_with_Granny_hunting_again()
        {
            var h = Caught(out _);
            h.StartDay();
            // StartDay has already run the opening and spawned her, so within 3 s she must see him
            // and reach him.
            Assert.True(House.Until(() => h.Granny.CaughtPlayer, 3f));
            Assert.True(h.Status.IsJumpscared);
            Assert.True(h.Status.LookAtGranny);
            Assert.True(h.Granny.Anim.IsPlaying("JumpscarePlayer"));
            Engine.Run(1f); // the smack lands 0.72 s into the catch
            Assert.True(h.Status.Killed);
            Assert.False(h.Player.activeSelf);
            Assert.NotNull(GameObject.Find("RagdollPlayer(Clone)"));

            Engine.Run(5f);
            Assert.Equal(2f, h.Days.CurrentDay);
            Assert.False(h.Status.Killed);
            // A second 17.6 s opening, as in StartDay. After it the player is back at (0, 1, -10),
            // the ragdoll clone is gone and Granny patrols again with her agent re-enabled.
            Engine.Run(17.6f);
            Assert.True(h.Player.activeSelf);
            Assert.Equal(House.At(0, -10), h.Player.transform.position);
            Assert.Null(GameObject.Find("RagdollPlayer(Clone)"));
            Assert.True(h.Granny.gameObject.activeSelf);
            Assert.False(h.Granny.CaughtPlayer);
            Assert.True(h.Granny.Agent.enabled);
            Assert.True(h.Granny.IsWalking);
            NoErrors();
        }

        /// <summary>
        /// The last day is 5, or 6 with ExtraDay. A catch on day 4 without it, or on day 5 with it,
        /// only moves on to the next day. A catch on the last day keeps CurrentDay and turns on
        /// Scene1, the game over stairs.
        /// </summary>
        [Theory]
        [InlineData(false, 4, false)]
        [InlineData(false, 5, true)]
        [InlineData(true, 5, false)]
        [InlineData(true, 6, true)]
        public void A_catch_on_the_last_day_ends_the_run_in_the_game_over_scene(bool extraDay, int day, bool over)
        {
            var h = Caught(out _);
            h.Days.CurrentDay = day;
            h.Days.ExtraDay = extraDay;
            h.Days.PositionPlayerBack.position = h.Player.transform.position; // in Granny's sight
            // Gameovers gets every object its ending touches. Black, Scene1 and TextEnd start
            // inactive so that the asserts can tell when the ending turns them on.
            var go = new GameObject("GameOvers").AddComponent<Gameovers>();
            h.Days.GOvers = go;
            go.GrannyThere = h.Granny.gameObject;
            go.Granpa = new GameObject("GranpaEnd");
            go.OldB = new GameObject("OldB");
            go.BG = new GameObject("BG");
            go.MomSpiderDeactivate = new GameObject("MomSpider");
            go.MainUIElem = new GameObject("MainUI");
            go.Black = new GameObject("Black").AddComponent<Image>();
            go.Black.gameObject.SetActive(false);
            go.Scene1 = new GameObject("GameOverStairs");
            go.Scene1.SetActive(false);
            // (30, 1, 30) is far from the house, so finding Granny standing there shows that the
            // ending moved her.
            go.PosGrannyStairs = House.Point("GrannyStairs", House.At(30, 30));
            go.Oldteeth = new GameObject("Oldteeth");
            go.Creepyteeth = new GameObject("Creepyteeth");
            go.BGN = new GameObject("BGN");
            go.BGN.AddComponent<BGManager>().CellarMusic = go.BGN.AddComponent<AudioSource>();
            go.Door = new GameObject("SmallDoor").AddComponent<Animation>();
            go.Door.AddClip(new AnimationClip { name = "SmallDoorOpen_0", length = 1f }, "SmallDoorOpen_0");
            go.TextEnd = new GameObject("TextEnd");
            go.TextEnd.AddComponent<Image>();
            go.TextEnd.SetActive(false);

            h.StartDay();
            Assert.True(House.Until(() => h.Status.Killed, 4f));
            Engine.Run(5.1f);
            Assert.Equal(over, go.Scene1.activeSelf);
            if (!over)
            {
                Assert.Equal(day + 1, h.Days.CurrentDay);
                return;
            }
            Assert.Equal(day, h.Days.CurrentDay);
            Assert.True(go.Black.gameObject.activeSelf);
            Assert.False(go.MainUIElem.activeSelf);
            Assert.Equal(House.At(30, 30), h.Granny.transform.position);
            Assert.False(h.Granny.enabled);
            Assert.Equal(1, PlayerPrefs.GetInt("GameOverWhich"));

            go.EndProcess(); // an event of the game over animation
            // 6.1 s after the animation event the end text shows, and 3.6 s after that the Menu
            // scene is active.
            Engine.Run(6.1f);
            Assert.True(go.TextEnd.activeSelf);
            Engine.Run(3.6f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            NoErrors();
        }

        /// <summary>
        /// Hideout number 2 registers a bed as Status.BedHide2 but a coffin as Status.CoffinHide1
        /// (3 - 2), the attic coffin. That is why the coffin branch checks InCoffinAttic.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Seen_getting_into_a_bed_Granny_catches_him_under_it_and_from_a_coffin_she_pulls_him_out(bool coffin)
        {
            var h = Caught(out _);
            h.Player.transform.position = House.At(0, 8);
            var bed = coffin ? null : h.Hideout<BedHide>(2, House.At(0, 10));
            var box = coffin ? h.Hideout<CoffinHide>(2, House.At(0, 10)) : null;
            h.StartDay();
            Assert.True(h.Granny.IsChasing);
            h.Walk(House.At(0, 10));
            House.PressR();
            Assert.True(h.GrannyEyes.PlayerSpotted);
            Assert.False(h.Player.activeSelf);

            if (coffin)
            {
                // From the coffin she pulls him out, making the player active again with both
                // coffin flags cleared, and the kill follows within 2 s.
                Assert.True(House.Until(() => h.Player.activeSelf, 4f)); // pulled out
                Assert.False(box.InCoffin);
                Assert.False(h.Status.InCoffinAttic);
                Assert.True(House.Until(() => h.Status.Killed, 2f));
                return;
            }
            Assert.True(House.Until(() => h.Granny.CaughtPlayer, 6f));
            Assert.True(h.Granny.Anim.IsPlaying("UnderBed"));
            Assert.True(h.Status.IsJumpscared);
            Assert.True(h.Status.Killed);
            h.Status.GrannyCaughtYouBed(); // the catch reported again starts no second death
            Engine.Run(5.7f);
            Assert.Equal(2f, h.Days.CurrentDay);
            Assert.False(bed.InBed);
            Assert.False(h.Status.InBed2);
            NoErrors();
        }
    }
}
