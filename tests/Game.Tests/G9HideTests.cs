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
            House.Box("Wall", new Vector3(3, 1.5f, 16), new Vector3(0.5f, 3, 24));
            var bed = h.Bed(1, House.At(8, 20));
            h.StartDay();
            Assert.True(h.Granny.IsChasing);

            h.Walk(House.At(8, 20)); // round the wall, into the bed's reach
            Engine.Run(0.8f);
            Assert.False(h.GrannyEyes.Seeing);
            House.PressR();
            Assert.True(bed.InBed);
            Assert.True(h.Status.InBed1);
            Assert.False(h.Player.activeSelf);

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
    }
}
