using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G1 Run setup and days: the saved options lay out the level, the days run, a catch
    /// starts the next day and the last day ends the run.</summary>
    public class G1DaysTests : World
    {
        /// <summary>The game scene's day cycle as the scene holds it: Days with the player in bed
        /// (the bed body active, the player inactive), the seven day images, the black screen, the
        /// UI, the bed position, Gameovers and PlayerStatus on their own objects.</summary>
        public sealed class Run
        {
            public Days Days; public PlayerStatus Status; public Gameovers Over; public EnemyController EC;
            public GameObject Player, Bed, UI; public Transform BedSpot;
            /// <summary>Text_Day1, 2, 3, 4, 5, 5Final, 6 in the order Days keeps them.</summary>
            public Image[] Texts;
        }

        public static Run BuildRun(GameObject player = null)
        {
            Paused.IsPaused = false;
            var r = new Run { Player = player ?? Obj("Player", new Vector3(0, 1, 0), "Player") };
            r.Player.SetActive(false);
            r.Bed = Obj("BedBody");
            var bedAnim = Obj("PlayerInBedAnim", default, null, r.Bed.transform).AddComponent<Animation>();
            foreach (var n in new[] { "PlayerInBed", "PlayerInBed2", "PlayerInBed3" })
                bedAnim.AddClip(new AnimationClip { name = n, length = 10f }, n);
            r.UI = Obj("UIElements"); r.UI.SetActive(false);
            r.BedSpot = Obj("PositionPlayerBack", new Vector3(5, 1, 5)).transform;
            r.Texts = new[] { "Day1", "Day2", "Day3", "Day4", "Day5", "Day5Final", "Day6" }
                .Select(n => { var i = Make<Image>("Text_" + n); i.gameObject.SetActive(false); return i; }).ToArray();
            var black = Make<Image>("BlackScreen");

            r.Over = Make<Gameovers>("Gameovers");
            r.Over.GrannyThere = Obj("GrannyThere"); r.Over.Granpa = Obj("GrandpaThere"); r.Over.OldB = Obj("OldB");
            r.Over.BG = Obj("BG"); r.Over.MomSpiderDeactivate = Obj("Mom"); r.Over.MainUIElem = r.UI;
            r.Over.Black = Make<Image>("GameOverBlack");

            r.EC = Make<EnemyController>("EnemyController");
            r.EC.Granny = Obj("Granny"); r.EC.Granny.AddComponent<UnityEngine.AI.NavMeshAgent>(); r.EC.Granny.AddComponent<AI_Granny>();
            r.EC.SpawnCheck = Make<HE_Spawn>("SpawnCheck"); r.EC.SpawnCheck.Floor2 = true;
            r.EC.Pos1Granny = Obj("Pos1Granny", new Vector3(10, 0, 0)).transform; r.EC.Pos2Granny = Obj("Pos2Granny", new Vector3(11, 0, 0)).transform;
            r.EC.Pos3Granny = Obj("Pos3Granny", new Vector3(12, 0, 0)).transform; r.EC.Pos4Granny = Obj("Pos4Granny", new Vector3(13, 0, 0)).transform;

            r.Days = Make<Days>("Days");
            var d = r.Days;
            d.Player = r.Player; d.PlayerBedAnim = bedAnim; d.UIElements = r.UI; d.PositionPlayerBack = r.BedSpot;
            d.BlackScreen = black; d.GOvers = r.Over; d.EC = r.EC;
            d.Text_Day1 = r.Texts[0]; d.Text_Day2 = r.Texts[1]; d.Text_Day3 = r.Texts[2]; d.Text_Day4 = r.Texts[3];
            d.Text_Day5 = r.Texts[4]; d.Text_Day5Final = r.Texts[5]; d.Text_Day6 = r.Texts[6];

            r.Status = Make<PlayerStatus>("PlayerStatus");
            r.Status.Player = r.Player; r.Status.Days = d; r.Status.BedAwakenBody = r.Bed; r.Status.BlackScreen = black;
            return r;
        }

        /// <summary>The player lies in bed until the day has begun: B speeds the wait up as the
        /// player would, and the day is playable once the player is up.</summary>
        static void WakeUp(Run r)
        {
            for (int i = 0; i < 60 * 30 && !r.Player.activeSelf; i++)
            {
                if (r.Bed.activeSelf && i % 30 == 0) Input.Tap(KeyCode.B);
                Frames();
            }
            Assert.True(r.Player.activeSelf, "the player never got out of bed");
        }

        /// <summary>A catch as an enemy ends it: the player is stopped, then knocked down.</summary>
        static void Catch(Run r)
        {
            r.Status.GrannyCaughtYou();
            r.Status.KnockDeath();
        }

        [Fact]
        public void Day1ShowsItsText_ACatchBeginsDay2InBed()
        {
            var r = BuildRun();
            Frames();
            Assert.False(r.EC.Granny.activeSelf);
            Seconds(5.2f);
            Assert.True(r.Texts[0].gameObject.activeSelf);
            Seconds(0.6f);
            Assert.Equal(1f, r.Texts[0].color.a, 2);
            WakeUp(r);
            Assert.False(r.Texts[0].gameObject.activeSelf);
            Assert.True(r.UI.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(r.EC.Granny.activeSelf);
            Assert.Contains(r.EC.Granny.transform.position.x, new[] { 10f, 12f, 13f });

            r.Player.transform.position = new Vector3(20, 1, 0);
            Catch(r);
            Assert.False(r.Player.activeSelf);
            Seconds(5.1f);
            Assert.Equal(2f, r.Days.CurrentDay);
            Seconds(5.2f);
            Assert.Equal(r.BedSpot.position, r.Player.transform.position);
            Assert.True(r.Texts[1].gameObject.activeSelf);
            WakeUp(r);
            NoErrors();
        }

        [Theory]
        [InlineData(false, 5, 5)]
        [InlineData(true, 6, 6)]
        public void ACatchOnTheLastDayEndsTheRun(bool extraDay, int lastDay, int textIndex)
        {
            PlayerPrefs.SetInt("Granny", 0);
            SceneManager.LoadScene("Scene"); Frames();
            var r = BuildRun();
            r.Days.ExtraDay = extraDay; r.Days.CurrentDay = lastDay;
            Seconds(5.2f);
            Assert.True(r.Texts[textIndex].gameObject.activeSelf);
            WakeUp(r);
            Catch(r);
            Seconds(5.1f);
            Assert.Equal(lastDay, r.Days.CurrentDay);
            Assert.False(r.UI.activeSelf);
            Frames(2);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            NoErrors();
        }
    }
}
