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
        /// UI, the bed position (1 m from where the player starts), Gameovers, PlayerStatus,
        /// Furniture with a chair, and EnemyController with Granny (AI_Granny and a NavMeshAgent)
        /// and her four spawn spots (x 10 to 13) on the upper floor.</summary>
        public sealed class Run
        {
            public Days Days; public PlayerStatus Status; public Gameovers Over; public EnemyController EC;
            public GameObject Player, Bed, UI, Chair; public Transform BedSpot;
            /// <summary>Text_Day1, 2, 3, 4, 5, 5Final, 6 in the order Days keeps them.</summary>
            public Image[] Texts;
        }

        /// <summary>Builds the day cycle around the given player (G2PlayerTests.BuildPlayer) or a
        /// bare one tagged "Player".</summary>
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
            r.BedSpot = Obj("PositionPlayerBack", r.Player.transform.position + new Vector3(0, 0, 1)).transform;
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

            var furni = Make<Furniture>("Furniture");
            furni.Chair = r.Chair = Obj("Chair", new Vector3(3, 0, 3));

            r.Days = Make<Days>("Days");
            var d = r.Days;
            d.Player = r.Player; d.PlayerBedAnim = bedAnim; d.UIElements = r.UI; d.PositionPlayerBack = r.BedSpot;
            d.BlackScreen = black; d.GOvers = r.Over; d.EC = r.EC; d.Furni = furni;
            d.Text_Day1 = r.Texts[0]; d.Text_Day2 = r.Texts[1]; d.Text_Day3 = r.Texts[2]; d.Text_Day4 = r.Texts[3];
            d.Text_Day5 = r.Texts[4]; d.Text_Day5Final = r.Texts[5]; d.Text_Day6 = r.Texts[6];

            r.Status = Make<PlayerStatus>("PlayerStatus");
            r.Status.Player = r.Player; r.Status.Days = d; r.Status.BedAwakenBody = r.Bed; r.Status.BlackScreen = black;
            return r;
        }

        /// <summary>The player lies in bed until the day has begun: B speeds the wait up as the
        /// player would, and the day is playable once the player is up.</summary>
        internal static void WakeUp(Run r)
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
            G2PlayerTests.Floor(0, 60);
            var body = G2PlayerTests.BuildPlayer(new Vector3(5, 0, 5));
            var r = BuildRun(body.Player);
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

            Input.SetAxis("Vertical", 1); Input.SetAxis("Mouse Y", 1);
            Seconds(1);
            Input.SetAxis("Vertical", 0); Input.SetAxis("Mouse Y", 0);
            Input.Tap(KeyCode.C);
            Frames();
            Assert.True(body.Crouch.IsCrouched);
            r.Chair.transform.position = new Vector3(4, 0, 6);
            Catch(r);
            Assert.False(r.Player.activeSelf);
            Seconds(5.1f);
            Assert.Equal(2f, r.Days.CurrentDay);
            Seconds(5.2f);
            Assert.Equal(r.BedSpot.position, r.Player.transform.position);
            Assert.False(body.Crouch.IsCrouched || body.Fps.IsCrouched);
            Assert.Equal(0f, body.Fps.rotationX);
            Assert.Equal(new Vector3(3, 0, 3), r.Chair.transform.position);
            Assert.True(r.Bed.activeSelf);
            Assert.True(r.Texts[1].gameObject.activeSelf);
            WakeUp(r);
            Assert.Equal(r.BedSpot.position, r.Player.transform.position);
            NoErrors();
        }

        /// <summary>The last day (5, or 6 once the extra day is earned) shows its own text, and a
        /// catch on it ends the run instead of starting a day: with Granny off, back to the menu.</summary>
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

        /// <summary>The scene's wiring for a manager that names many level objects: every unset
        /// GameObject or Transform field (and array of them) gets its own active object named after
        /// the field (array items get the index appended), each Transform at its own spot. Returns
        /// the objects by name.</summary>
        public static System.Collections.Generic.Dictionary<string, GameObject> Wire(MonoBehaviour m)
        {
            var made = new System.Collections.Generic.Dictionary<string, GameObject>();
            GameObject O(string n) => made[n] = Obj(n, new Vector3(made.Count, 0, 0));
            foreach (var f in m.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                if (f.GetValue(m) is Array a && a.Length > 0 || f.GetValue(m) is UnityEngine.Object) continue;
                if (f.FieldType == typeof(GameObject)) f.SetValue(m, O(f.Name));
                else if (f.FieldType == typeof(Transform)) f.SetValue(m, O(f.Name).transform);
                else if (f.FieldType == typeof(GameObject[])) f.SetValue(m, new[] { O(f.Name + "0") });
                else if (f.FieldType == typeof(Transform[])) f.SetValue(m, new[] { O(f.Name + "0").transform, O(f.Name + "1").transform });
            }
            return made;
        }

        static void AssertOff(System.Collections.Generic.Dictionary<string, GameObject> made, string all, string off)
        {
            var offs = off.Split(' ');
            foreach (var n in all.Split(' ')) Assert.True(made[n].activeSelf != offs.Contains(n), n + (offs.Contains(n) ? " should be off" : " should be on"));
        }

        /// <summary>Difficulty, version, the extreme-lock flag and Dark build the locks, features,
        /// number pads and fog. The scene starts with Codes, Batteries and the Extreme, Impossible
        /// and Hollow features off, everything else on.</summary>
        [Theory]
        [InlineData(0, 8, 0, 0, "NormalLock HardLock ExtremeLock Codes Batteries NormalFeature ExtremeFeature ImpossibleFeature HollowFeature", 0f)]
        [InlineData(1, 8, 0, 0, "HardLock ExtremeLock Batteries ExtremeFeature ImpossibleFeature HollowFeature", 0f)]
        [InlineData(1, 8, 0, 1, "HardLock ExtremeLock Batteries ExtremeFeature ImpossibleFeature HollowFeature", 13.5f)]
        [InlineData(2, 8, 0, 0, "ExtremeLock EasyFeature ExtremeFeature ImpossibleFeature HollowFeature", 0f)]
        [InlineData(3, 8, 0, 0, "NoiseTRN EasyFeature NormalFeature ImpossibleFeature HollowFeature", 6f)]
        [InlineData(5, 5, 0, 0, "EasyFeature NormalFeature NumberPads PepperSpray", 7.4f)]
        [InlineData(1, 2, 0, 0, "HardLock ExtremeLock Batteries ExtremeFeature ImpossibleFeature HollowFeature NumberPads", 0f)]
        [InlineData(4, 2, 0, 0, "HardLock ExtremeLock Batteries GridExtreme NormalFeature HollowFeature NumberPads", 7.4f)]
        [InlineData(0, 5, 1, 0, "NormalFeature ExtremeFeature ImpossibleFeature HollowFeature", 0f)]
        public void DifficultyAndVersionLayOutTheLocksAndFeatures(int diff, int version, int el, int dark, string off, float fogEnd)
        {
            PlayerPrefs.SetInt("Diff", diff); PlayerPrefs.SetInt("CURVERSION", version); PlayerPrefs.SetInt("EL", el); PlayerPrefs.SetInt("Dark", dark);
            var made = Wire(Make<Days>("Days"));
            foreach (var n in new[] { "Codes", "Batteries", "ExtremeFeature", "ImpossibleFeature", "HollowFeature" }) made[n].SetActive(false);
            Frames();
            AssertOff(made, "NormalLock HardLock ExtremeLock Codes Batteries EasyFeature NormalFeature ExtremeFeature ImpossibleFeature HollowFeature NumberPads NoiseTRN GridExtreme PepperSpray", off);
            Assert.Equal(fogEnd > 0, RenderSettings.fog);
            if (fogEnd > 0) Assert.Equal(fogEnd, RenderSettings.fogEndDistance);
            NoErrors();
        }

        /// <summary>Extras, the game version, FlashL (seeded items) and the difficulty choose the
        /// item sets: the objects listed on are switched on, those listed off are switched off.
        /// Seeded version 3 switches off the groups from 3 up but not group 2.</summary>
        [Theory]
        [InlineData(0, 8, 0, 1, "MainItems Pieces", "AllItemsMelon BatterysCodes OmGiStuff ElectricCoil")]
        [InlineData(0, 8, 1, 2, "MainItems SeedStuff Seed_Main", "AllItemsMelon")]
        [InlineData(0, 3, 1, 0, "Seed_13 Pieces", "DisableOneThreeObjects0 DisableOneSevenObjects0 AllItemsMelon")]
        [InlineData(0, 0, 0, 1, "FirstVer", "ElectricCoil")]
        [InlineData(0, 5, 0, 1, "OldVer", "ElectricCoil")]
        [InlineData(1, 8, 0, 3, "ExtrasItems0 MainItems", "AreaCover AreaCoverSubBasement AllItemsMelon")]
        public void ExtrasAndVersionChooseTheItemSets(int extras, int version, int flashL, int diff, string on, string off)
        {
            PlayerPrefs.SetInt("Extras", extras); PlayerPrefs.SetInt("CURVERSION", version); PlayerPrefs.SetInt("FlashL", flashL); PlayerPrefs.SetInt("Diff", diff);
            var om = Make<ObjectsManager>("ObjectsManager");
            om.RemoteRatHang1 = Make<RemoteRat>("Rat1"); om.RemoteRatHang2 = Make<RemoteRat>("Rat2");
            var made = Wire(om);
            foreach (var n in on.Split(' ')) made[n].SetActive(false);
            Frames();
            AssertOff(made, on + " " + off + (flashL == 1 && version < 8 ? " DisableOneTwoObjects0" : ""), off);
            NoErrors();
        }

        /// <summary>The old versions without FlashL move the vases into the house, the more the
        /// older, and versions 4 and below move the bedroom painting.</summary>
        [Theory]
        [InlineData(0, 8, true, true)]
        [InlineData(3, 6, true, false)]
        [InlineData(7, 1, false, false)]
        public void OldVersionsMoveTheVasesIntoTheHouse(int version, int vasesMoved, bool paintingMoved, bool oldResetPoint)
        {
            PlayerPrefs.SetInt("CURVERSION", version); PlayerPrefs.SetInt("Diff", 2);
            var om = Make<ObjectsManager>("ObjectsManager");
            om.RemoteRatHang1 = Make<RemoteRat>("Rat1"); om.RemoteRatHang2 = Make<RemoteRat>("Rat2");
            Wire(om);
            Frames();
            var house = om.SetVaseToHousePos.position;
            var vases = new[] { om.CellarVasePos, om.AtticVasePos1, om.AtticVasePos2, om.SewerVasePos1, om.SewerVasePos2, om.SewerVasePos3, om.SpiderCellarVasePos, om.BackyardVasePos };
            Assert.Equal(vasesMoved, vases.Count(v => v.position == house));
            Assert.Equal(paintingMoved, om.PaintingBedroom.transform.position == om.PaintingBedroomRepos.position);
            Assert.Equal(oldResetPoint, om.ObjResetPoint.position == om.ObjectResetPointOld.position);
            NoErrors();
        }

        /// <summary>Pickable items get an outline in the colour chosen, except from difficulty 3
        /// up, in Dark mode or with Outlines off.</summary>
        [Theory]
        [InlineData(1, 0, 3, true)]
        [InlineData(2, 0, 10, true)]
        [InlineData(3, 0, 3, false)]
        [InlineData(5, 0, 3, false)]
        [InlineData(1, 1, 3, false)]
        [InlineData(0, 0, 0, false)]
        public void ItemsAreOutlinedBelowDifficulty3(int diff, int dark, int outlines, bool outlined)
        {
            PlayerPrefs.SetInt("Diff", diff); PlayerPrefs.SetInt("Dark", dark); PlayerPrefs.SetInt("Outlines", outlines);
            Make<Days>("Days");
            var item = Make<OutlineCheck>("Hammer");
            Obj("ParticleFX_Sparkle", default, null, item.transform);
            Frames(2);
            var outline = item.GetComponent<Outline>();
            Assert.Equal(outlined, outline != null);
            Assert.Equal(outlined ? 0 : 1, item.transform.childCount);
            if (outlined) Assert.Equal(outlines == 10 ? Color.black : new Color(1f, 0f, 0f), outline.OutlineColor);
            NoErrors();
        }
    }
}
