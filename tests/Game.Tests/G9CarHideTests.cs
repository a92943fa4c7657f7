/*
 * Builds the car hide by hand, without the House scene. A player standing inside the car's trigger
 * presses R to hide. Then a Granny set straight to chasing, with him marked as spotted, checks
 * whether she pulls him out. The test runs once with the car standing and once with CarEscape's
 * CarMoving on. Only the standing car gives him up, and he is killed in neither case.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G9: hiding in the car, and Granny pulling the player out of it.</summary>
    public class G9CarHideTests : World
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GrannyPullsThePlayerOutOfTheStandingCar(bool carMoving)
        {
            var player = Obj("Player", new Vector3(0, 0, 0), "Player");
            player.AddComponent<CharacterController>();
            player.AddComponent<CrouchHolder>();
            var fps = player.AddComponent<MobileFPS>();
            fps.enabled = false;
            fps.playerCamera = Obj("PlayerCam", new Vector3(0, 1.6f, 0), parent: player.transform).transform;
            fps.CameraAnim = Make<Animation>("CamShake");
            var status = Make<PlayerStatus>("PlayerStatus");
            status.Player = player;

            // The trigger spans x -2..2, y -0.5..2.5 and z -1..3 around (0, 1, 1), so the player
            // at the origin stands within the car's reach.
            var car = Obj("Car", new Vector3(0, 1, 1));
            var box = car.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4, 3, 4);
            var hide = car.AddComponent<CarHide>();
            var carEscape = car.AddComponent<CarEscape>();
            carEscape.PlayerStatus = status;
            carEscape.Puzzles = Make<HandlePuzzles>("HandlePuzzles");
            // The puzzle, escape, hand, ray and Slendrina scripts are disabled so that their
            // Update never runs. Only the fields the car hide reads are set on them.
            carEscape.Puzzles.enabled = false;
            status.CarHide = hide;
            hide.PlayerStatus = status;
            hide.CarShit = carEscape;
            hide.Escapes = Make<Escapes>("Escapes");
            hide.Escapes.enabled = false;
            hide.Escapes.CamPlayerCar = Obj("CamPlayerCar");
            hide.Escapes.CamPlayerCar.SetActive(false);
            hide.Player = player;
            hide.ButtonSprite = Make<Image>("HideButton");
            hide.Canvas = Make<Canvas>("Canvas");
            hide.Audio = Make<AudioSource>("CarAudio");
            hide.PlayerNewPos = Obj("CarSeat", new Vector3(10, 0.5f, 1)).transform;
            hide.OriginalCam = fps.playerCamera.gameObject;
            hide.CamHand = Obj("CamHand");
            hide.Handheld = Make<FollowHand>("Hand");
            hide.Handheld.enabled = false;
            hide.RayP = Make<PickRay>("PickRay");
            hide.RayP.enabled = false;
            hide.RayP.T_HighlightItem = Obj("HighlightText");
            var eyes = Make<Eyes_Granny>("EyesGranny");
            hide.GrannyEye = eyes;
            hide.GrandpaEye = Make<Eyes_Grandpa>("EyesGrandpa");
            hide.AISlendrina = Make<AI_Slendrina>("Slendrina");
            hide.AISlendrina.enabled = false;

            Seconds(2);
            Input.Tap(KeyCode.R);
            Frames(2);
            Assert.True(status.InCar);
            Assert.False(player.activeSelf);
            Assert.Equal(hide.PlayerNewPos.position, player.transform.position);
            Assert.True(hide.Escapes.CamPlayerCar.activeSelf);

            carEscape.CarMoving = carMoving;
            // Granny stands 2 units from the seat at (12, 0.5, 1). Her eyes have no camera here,
            // so PlayerSpotted and IsChasing are set directly instead of coming from sight.
            var granny = Obj("Granny", new Vector3(12, 0.5f, 1));
            var ai = granny.AddComponent<AI_Granny>();
            ai.Agent = granny.AddComponent<NavMeshAgent>();
            ai.Player = player.transform;
            ai.PlayerStatus = status;
            ai.EnemyVision = eyes;
            eyes.AI = ai;
            eyes.PlayerSpotted = true;
            ai.IsChasing = true;
            Seconds(1.5f);
            // With the car standing she pulls him out: InCar goes off, the player is active again,
            // the car camera turns off and PlayerSpotted is cleared. With CarMoving on, every one
            // of these stays as it was.
            Assert.Equal(carMoving, status.InCar);
            Assert.Equal(!carMoving, player.activeSelf);
            Assert.Equal(carMoving, hide.Escapes.CamPlayerCar.activeSelf);
            Assert.Equal(carMoving, eyes.PlayerSpotted);
            Assert.False(status.Killed);
            NoErrors();
        }
    }
}
