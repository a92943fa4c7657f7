/*
 * Checks how hiding places change Granny's hunt on the House scene. The cases are a bed she
 * reaches without having seen him get in, a closet she opens only after seeing him enter, a
 * HideVision top that shortens her sight, and a HideFix that redirects her chase. Each test lays
 * out walls and triggers by the floor plan, runs StartDay, moves the player with Walk or PressR,
 * and asserts on the flags of Granny, her eyes and PlayerStatus.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class G9HideTests : World
    {
        [Fact]
        public void Hiding_under_a_bed_out_of_sight_makes_Granny_give_up_at_the_bed_and_the_player_gets_out_unharmed()
        {
            PlayerPrefs.SetInt("Diff", 1);
            var h = new House(player: House.At(2, 20), granny: House.At(0, 0));
            // The wall stands at x 3, running from z 4 to z 28, between Granny at the origin and
            // the bed at (8, 20).
            House.Box("Wall", new Vector3(3, 1.5f, 16), new Vector3(0.5f, 3, 24));
            var bed = h.Hideout<BedHide>(1, House.At(8, 20));
            h.StartDay();
            Assert.True(h.Granny.IsChasing);

            h.Walk(House.At(8, 20)); // round the wall, into the bed's reach
            // 0.8 s behind the wall lets her eyes lose him before he hides, so she never sees him
            // get in.
            Engine.Run(0.8f);
            Assert.False(h.GrannyEyes.Seeing);
            House.PressR();
            Assert.True(bed.InBed);
            Assert.True(h.Status.InBed1);
            Assert.False(h.Player.activeSelf);

            // Without that sighting she comes to within 2.5 units of the bed and searches, yet 7 s
            // later she has still not caught him.
            Assert.True(House.Until(() => h.Granny.IsSearching, 6f));
            Assert.True((h.Granny.transform.position - House.At(8, 20)).magnitude < 2.5f);
            Engine.Run(7f);
            Assert.False(h.Granny.CaughtPlayer);
            Assert.False(h.Status.IsJumpscared);

            House.PressR();
            Assert.True(h.Player.activeSelf);
            Assert.False(h.Status.InBed1);
            Assert.Equal(House.At(8, 20), h.Player.transform.position);
            NoErrors();
        }

        /// <summary>
        /// When seen, he starts at (0, 6) and walks through the ClosetOut trigger at (0, 8) and the
        /// door at z 10.5 into the closet at (0, 11.5). When unseen, he starts inside the closet,
        /// and a cup falling at (0, 9) draws her there instead.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Only_a_Granny_who_saw_him_go_into_the_closet_opens_it_and_finds_him(bool seen)
        {
            PlayerPrefs.SetInt("Diff", 1);
            var h = new House(player: seen ? House.At(0, 6) : House.At(0, 12), granny: House.At(0, 0));
            var door = House.Box("GarderobDoor", new Vector3(0, 1, 10.5f), new Vector3(2, 2, 0.2f), House.DoorLayer);
            var doorAnim = door.AddComponent<AnimatedStuff>();
            doorAnim.ClosedName = "GarderobDoor"; doorAnim.OpenName = "GarderobDoorOpen";
            var unhid = House.Box("ClosetOut", House.At(0, 8), new Vector3(2, 2, 1), House.IgnoreRaycast, true).AddComponent<ClosetUnhid>();
            var closet = House.Box("Closet", House.At(0, 11.5f), new Vector3(2, 2, 3), House.IgnoreRaycast, true).AddComponent<HideCloset>();
            unhid.PlayerStatus = closet.PlayerStatus = h.Status;
            unhid.Granny = closet.Granny = h.Granny;
            unhid.Grandpa = closet.Grandpa = h.GrandpaEyes.AI;
            closet.UnHidScript = unhid;
            var sound = House.Box("CupSound", House.At(0, 9), new Vector3(0.3f, 2.1f, 0.3f), trigger: true);
            sound.SetActive(false);
            sound.AddComponent<SoundTrigger>().NoiseOBJ_Granny = h.Prefab("NoiseGranny", "noiseobject");

            h.StartDay();
            if (seen)
            {
                Assert.True(h.Granny.IsChasing);
                h.Walk(House.At(0, 12));
                Assert.True(h.Granny.CanOpenClosets);
            }
            else
            {
                Assert.False(h.Granny.IsChasing);
                sound.SetActive(true); // a cup falls in front of the closet
            }
            Assert.True(h.Status.HidingInClosets);
            Engine.Run(6f);
            // AnimatedStuff renames the door to its OpenName when it opens, as the hunt test
            // checks, so a changed name means she opened the closet.
            Assert.Equal(seen, door.name != "GarderobDoor");
            Assert.Equal(seen, h.Status.Killed);
            Assert.Equal(!seen, h.Granny.IsSearching || h.Granny.IsWalking);
            NoErrors();
        }

        /// <summary>
        /// At Diff 3 a player 25 units away is seen, while the difficulty test shows that at Diff 0
        /// he is not. On the HideVision top she uses that easiest range and misses him.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void Standing_on_top_of_something_shortens_Grannys_sight_to_the_easiest_range(bool onTop, bool seen)
        {
            PlayerPrefs.SetInt("Diff", 3);
            var h = new House(player: House.At(0, 25), granny: House.At(0, 0));
            var top = House.Box("Top", House.At(0, 25), new Vector3(2, 2, 2), House.IgnoreRaycast, true).AddComponent<HideVision>();
            top.HidingOnTop = false; // the scene's value
            h.GrannyEyes.HV = top;
            if (!onTop) top.transform.position = House.At(10, 40);
            h.StartDay();
            Assert.Equal(onTop, top.HidingOnTop);
            Assert.Equal(seen, h.Granny.IsChasing);
            NoErrors();
        }

        [Fact]
        public void Behind_cover_near_a_HideFix_the_chase_goes_to_its_spot_instead_of_the_player()
        {
            PlayerPrefs.SetInt("Diff", 1);
            var h = new House(player: House.At(0, 20), granny: House.At(0, 0));
            // The crate at z 17 sits on layer 0, the only layer in RaycastMask 1. It stands
            // between Granny at the origin and the player's end point at z 18, which lies within
            // the HideFix's 3-unit DistancePlayerDetected.
            House.Box("Crate", House.At(0, 17), new Vector3(2, 2, 0.5f));
            var fix = House.Point("HideFix", House.At(0, 16)).gameObject.AddComponent<HideFix>();
            fix.PlayerStatus = h.Status; fix.Granny = h.Granny; fix.Grandpa = h.GrandpaEyes.AI;
            fix.PlayerTransform = h.Player.transform;
            fix.PosFixPlayerOn = House.Point("FixSpot", House.At(5, 16));
            fix.RaycastMask = 1;
            fix.DistancePlayerDetected = 3f;
            h.Player.transform.position = House.At(0, 12); // in the open, seen
            h.StartDay();
            Assert.True(h.Granny.IsChasing);
            Assert.False(fix.isPlayerHidden);
            h.Walk(House.At(0, 18)); // behind the crate, 2 from the HideFix
            Assert.True(fix.isPlayerHidden);
            Engine.Run(0.1f);
            // One step later, both the chase target and the agent's destination are the fix spot
            // at (5, 1, 16) instead of the player.
            Assert.Equal(House.At(5, 16), h.Granny.CurrentTarget);
            Assert.Equal(House.At(5, 16), h.Granny.Agent.destination);
            NoErrors();
        }
    }
}
