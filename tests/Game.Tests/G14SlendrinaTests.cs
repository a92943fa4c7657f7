/*
 * Tests for Slendrina and the spectral granny. Build lays out a player with a camera, a
 * PlayerStatus whose ShakeAnim holds the looping LookAtSlendrina and IdleShake clips, and
 * Slendrina inactive inside her house. It also adds an EnemyController whose start spot lies
 * straight ahead along +z. Tests set the SlendrinaEnemy and Teddied PlayerPrefs keys before
 * building, spawn her through the Days timer or SlendrinaSpawn, and vary sight by a wall,
 * distance, facing or jumpscare. They then check PlayerCaughtAttention and which shake clip plays.
 * Bed adds a hideable bed and a disabled MobileFPS for the R-key hiding checks.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G14: Slendrina comes with the day, holds the player's attention and blocks hiding;
    /// the teddy in the crib sends her away; the spectral granny's lunges.</summary>
    public class G14SlendrinaTests : World
    {
        GameObject player, house, her;
        Transform cam;
        PlayerStatus status;
        AI_Slendrina slendrina;
        EnemyController ec;

        /// <summary>
        /// Looping clips get WrapMode.Loop; the rest play once.
        /// </summary>
        static AnimationClip Clip(string name, float length, bool loop = false) =>
            new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };

        /// <summary>The player looking along +z, Slendrina's house with her (inactive) and the
        /// EnemyController that places her at her start spot.</summary>
        void Build(float startZ = 8f)
        {
            player = Obj("Player", Vector3.zero, "Player");
            player.AddComponent<CrouchHolder>();
            cam = Make<Camera>("PlayerCam", new Vector3(0, 1.6f, 0), parent: player.transform).transform;
            status = Make<PlayerStatus>("PlayerStatus");
            status.Player = player;
            status.ShakeAnim = Make<Animation>("ShakeCam");
            status.ShakeAnim.AddClip(Clip("LookAtSlendrina", 1, true), "LookAtSlendrina");
            status.ShakeAnim.AddClip(Clip("IdleShake", 1, true), "IdleShake");
            house = Obj("SlendrinaHouse");
            // She starts far off at (30, 0, -30) and inactive, as a child of the house, so hiding
            // the house hides her as well.
            her = Obj("Slendrina", new Vector3(30, 0, -30), parent: house.transform);
            var look = Obj("LookPoint", parent: her.transform).transform;
            // Eye height of 1.7, near the camera's 1.6, so the view from the camera to her is
            // about level.
            look.localPosition = new Vector3(0, 1.7f, 0);
            her.SetActive(false);
            slendrina = her.AddComponent<AI_Slendrina>();
            slendrina.PlayerCam = cam.GetComponent<Camera>();
            slendrina.PlayerStatus = status;
            slendrina.LookPoint = look;
            ec = Make<EnemyController>("EnemyController");
            ec.Slendrina = her;
            // Default start at z 8, straight in front of the camera looking along +z.
            ec.SlendrinaStartPos = Obj("SlendrinaStart", new Vector3(0, 0, startZ)).transform;
        }

        /// <summary>A bed beside the player with what entering it touches.</summary>
        BedHide Bed()
        {
            var bed = Make<BedHide>("Bed1");
            bed.PlayerStatus = bed.StatusPL = status;
            bed.Player = player;
            bed.AISlendrina = slendrina;
            // NearBed set to true lets R act without walking to the bed.
            bed.NearBed = true;
            bed.ButtonSprite = Make<Image>("HideButton");
            bed.GrannyEye = Make<Eyes_Granny>("EyesGranny");
            bed.GrandpaEye = Make<Eyes_Grandpa>("EyesGrandpa");
            bed.RayP = Make<PickRay>("PickRay");
            bed.RayP.enabled = false;
            bed.RayP.T_HighlightItem = Obj("HighlightText");
            var fps = player.AddComponent<MobileFPS>();
            fps.enabled = false;
            fps.playerCamera = cam;
            fps.CameraAnim = status.ShakeAnim;
            // Where the player is moved when hiding, 5 units to the side.
            bed.PlayerNewPos = Obj("UnderBed", new Vector3(5, 0, 0)).transform;
            bed.Canvas = Make<Canvas>("Canvas");
            bed.Handheld = Make<FollowHand>("Hand");
            bed.Handheld.enabled = false;
            bed.CamInside = Obj("CamInside");
            bed.CamInside.SetActive(false);
            bed.Audio = Make<AudioSource>("BedAudio");
            return bed;
        }

        [Fact]
        public void SheComesWithTheDayAndHerStareBlocksHiding()
        {
            PlayerPrefs.SetInt("SlendrinaEnemy", 1);
            Build();
            var bed = Bed();
            Make<Days>("Days").EC = ec;

            // Days is expected to bring her only between 17 and 18 seconds in, placing her at the
            // start spot.
            Seconds(17);
            Assert.False(her.activeSelf);
            Seconds(1);
            Assert.True(her.activeInHierarchy);
            Assert.Equal(ec.SlendrinaStartPos.position, her.transform.position);
            Assert.True(slendrina.PlayerCaughtAttention);
            Assert.True(status.ShakeAnim.IsPlaying("LookAtSlendrina"));

            // While her stare holds, R must not hide the player, and the hide button stays hidden.
            Input.Tap(KeyCode.R);
            Frames(2);
            Assert.False(bed.InBed);
            Assert.False(bed.ButtonSprite.gameObject.activeSelf);

            // Turning the camera 180 degrees away ends the stare and switches to IdleShake, after
            // which R hides the player and deactivates it.
            cam.localRotation = Quaternion.Euler(0, 180, 0);
            Frames(1);
            Assert.False(slendrina.PlayerCaughtAttention);
            Assert.True(status.ShakeAnim.IsPlaying("IdleShake"));
            Input.Tap(KeyCode.R);
            Frames(2);
            Assert.True(bed.InBed);
            Assert.False(player.activeSelf);
            Assert.False(status.Killed);
            NoErrors();
        }

        [Theory]
        [InlineData("wall")]
        [InlineData("far")]
        [InlineData("behind")]
        [InlineData("jumpscared")]
        public void SheHoldsNoAttentionUnlessPlainlySeen(string setup)
        {
            PlayerPrefs.SetInt("SlendrinaEnemy", 1);
            // 25 units away is the far case; the others use the default 8.
            Build(setup == "far" ? 25f : 8f);
            // A thin wall at z 4 at eye height, between the camera and her start spot.
            if (setup == "wall") Obj("Wall", new Vector3(0, 1.6f, 4)).AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.2f);
            if (setup == "behind") cam.localRotation = Quaternion.Euler(0, 180, 0);
            if (setup == "jumpscared") status.IsJumpscared = true;
            ec.SlendrinaSpawn();
            Seconds(6);
            Assert.True(her.activeInHierarchy);
            Assert.False(slendrina.PlayerCaughtAttention);
            Assert.False(status.Killed);
            NoErrors();
        }

        /// <summary>
        /// Columns are the enemy option, the teddy flag and the expected spawn: only option on with
        /// no teddy given spawns her.
        /// </summary>
        [Theory]
        [InlineData(1, 0, true)]
        [InlineData(0, 0, false)]
        [InlineData(1, 1, false)]
        public void SheSpawnsOnlyWithTheOptionAndNoTeddyGiven(int enemy, int teddied, bool spawns)
        {
            PlayerPrefs.SetInt("SlendrinaEnemy", enemy);
            PlayerPrefs.SetInt("Teddied", teddied);
            Build();
            ec.SlendrinaSpawn();
            Frames(1);
            Assert.Equal(spawns, her.activeSelf);
            Assert.Equal(spawns, slendrina.PlayerCaughtAttention);
            NoErrors();
        }

        [Fact]
        public void TheTeddyInTheCribSendsHerAway()
        {
            PlayerPrefs.SetInt("SlendrinaEnemy", 1);
            Build();
            var crib = Obj("Crib", new Vector3(-6, 0, 0));
            crib.AddComponent<BoxCollider>().isTrigger = true;
            var ct = crib.AddComponent<CribTrigger>();
            // Bare materials with a null shader are enough for the slots the crib touches.
            ct.TeddyM = new Material((Shader)null);
            ct.SlendrinaBodyM = new Material((Shader)null);
            ct.SlendrinaHairM = new Material((Shader)null);
            var ghost = Obj("SlendrinaGhost", new Vector3(-6, 0, 4));
            ghost.AddComponent<BoxCollider>();
            ghost.SetActive(false);
            ct.Slendrina = ghost;
            ct.GlowEffect = Obj("Glow");
            ct.GlowEffect.SetActive(false);
            ct.Granny = Obj("Granny");
            ct.Granny.SetActive(false);
            ct.Grandpa = Obj("Grandpa");
            ct.Grandpa.SetActive(false);
            ct.PlayerP = player.transform;
            ct.WhiteScreen = Make<Image>("WhiteScreen");
            ct.EnemyHouse = house;
            ct.ShakeAnim = status.ShakeAnim;
            ct.RS = new Renderer[0];
            ct.Smoke = Make<ParticleSystem>("Smoke");
            // The teddy starts 5 units above the crib, out of its trigger, until it is moved in.
            var teddy = Obj("Teddy", new Vector3(-6, 5, 0));
            teddy.AddComponent<ItemSeedData>().itemName = "Teddy";
            teddy.AddComponent<BoxCollider>();
            ec.SlendrinaSpawn();
            Frames(2);
            Assert.True(slendrina.PlayerCaughtAttention);

            teddy.transform.position = crib.transform.position;
            Frames(1);
            // On the frame the teddy lands in the crib, her house hides and the stare ends.
            Assert.False(house.activeSelf);
            Assert.False(slendrina.PlayerCaughtAttention);
            Assert.True(status.ShakeAnim.IsPlaying("IdleShake"));
            // After 2.1 s the teddy is destroyed, the ghost appears and the unlock key is 1; 16 s
            // later the ghost is gone and Teddied is 1.
            Seconds(2.1f);
            Assert.True(teddy == null);
            Assert.True(ghost.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("SlendrinaUnlock"));
            Seconds(16);
            Assert.False(ghost.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("Teddied"));
            Assert.False(status.Killed);
            NoErrors();
        }

        [Fact]
        public void TheSpectralGrannyKillsOnlyWhileLunging()
        {
            Build();
            // The player stands 4.4 units from the granny at z -40.
            player.transform.position = new Vector3(0, 0, -44.4f);
            player.AddComponent<BoxCollider>();
            var spec = Obj("SpectralGranny", new Vector3(0, 0, -40));
            spec.AddComponent<BoxCollider>().isTrigger = true;
            var sg = spec.AddComponent<SpectralGranny>();
            sg.Agent = spec.AddComponent<NavMeshAgent>();
            sg.Anim = spec.AddComponent<Animation>();
            sg.Anim.AddClip(Clip("SpectralGranny_Wander", 2, true), "SpectralGranny_Wander");
            sg.Anim.AddClip(Clip("SpectralGranny_Forward", 1), "SpectralGranny_Forward");
            sg.ScreamSpec = spec.AddComponent<AudioSource>();
            sg.PS = status;
            sg.EC = ec;
            sg.GrannyP = Obj("GrannyP");
            sg.GrannyP.SetActive(false);
            sg.GrannyPos = sg.GrannyP.transform;
            // A wander speed of 0 and a lunge timer of 3 s shape the timing checked below.
            sg.WanderSpeed = 0;
            sg.LungeTimerMax = 3;

            // At 3.9 s she stands at the player's z without lunging and the player lives; by 4.5 s
            // she is lunging and the player is dead.
            Seconds(3.9f);
            Assert.Equal(-44.4f, spec.transform.position.z, 3);
            Assert.False(sg.IsLunging);
            Assert.False(status.Killed);
            Seconds(0.6f);
            Assert.True(sg.IsLunging);
            Assert.True(status.Killed);
            NoErrors();
        }
    }
}
