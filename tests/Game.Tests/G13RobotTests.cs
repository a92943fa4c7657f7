/*
 * Tests for the robot enemy: patrolling, spotting and shooting the player, losing sight, and being
 * killed. The constructor builds the robot with its NavMeshAgent off, two waypoints along z, an
 * eye camera and a RobotShoot gun aimed at the player. The player waits at x 20 until a test moves
 * it. Run steps the frames and calls gun.Shoot once each time the shoot clip begins playing. It
 * carries wasShooting across calls, so a clip still running from an earlier Run call does not fire
 * twice. StepInFront places the player 6 units along the robot's facing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
    /// <summary>G13: the robot patrols, sees the player, stands and shoots; it gives up when it loses sight; it can be killed.</summary>
    public class G13RobotTests : SceneParts
    {
        readonly GameObject player;
        readonly PlayerStatus status;
        readonly AI_RobotEnemy robot;
        readonly RobotShoot gun;
        readonly Transform spawn;
        /// <summary>
        /// Whether the shoot clip was playing on the last stepped frame; it persists between Run
        /// calls.
        /// </summary>
        bool wasShooting;

        /// <summary>The robot spawns at the origin and patrols along z between z -10 and z 10; the player waits at x 20.</summary>
        public G13RobotTests()
        {
            player = Obj("Player", new Vector3(20, 1, 0), "Player");
            player.AddComponent<CharacterController>();
            player.AddComponent<FallingHolder>();
            status = Make<PlayerStatus>("PlayerStatus");
            status.Player = player;

            // The body starts at z -30, away from its spawn at the origin.
            var body = Obj("RobotProtect", new Vector3(0, 1, -30));
            body.AddComponent<BoxCollider>();
            body.AddComponent<AudioSource>();
            robot = body.AddComponent<AI_RobotEnemy>();
            robot.Spawn = spawn = Obj("RobotSpawn", new Vector3(0, 1, 0)).transform;
            robot.Agent = body.AddComponent<NavMeshAgent>(); robot.Agent.enabled = false;
            robot.Anim = body.AddComponent<Animation>();
            // The inner call adds 0.5 s shoot and die clips, and the outer call adds a 0 s patrol
            // clip to the same Animation.
            Clips(Clips(robot.Anim, 0.5f, "shoot", "die"), 0, "patrol");
            robot.Patrol = robot.Anim.GetClip("patrol"); robot.Shoot = robot.Anim.GetClip("shoot");
            robot.Waypoints = new List<Transform> { Obj("W1", new Vector3(0, 1, -10)).transform, Obj("W2", new Vector3(0, 1, 10)).transform };
            // -1 sits before the first index of the two-item waypoint list.
            robot.CurrentWaypoint = -1;
            var eye = Child("RobotCam", body.transform, new Vector3(0, 0.3f, 0));
            robot.CameraView = eye.AddComponent<Camera>();
            robot.Player = robot.PL = player; robot.PlayerStatus = status; robot.Talk = Make<AudioSource>("Talk");
            robot.YappingClips = new[] { new AudioClip { name = "yap", length = 1 } };
            robot.BeepGo = new AudioClip { name = "beep", length = 1 };
            robot.NoiseObjGranny = Obj("NoiseObj"); robot.OpenDoorRay = eye.transform;
            robot.DeadNoise = Obj("DeadNoise"); robot.DeadNoise.SetActive(false);

            gun = body.AddComponent<RobotShoot>();
            gun.AI = robot; gun.Status = status; gun.Target = player.transform;
            gun.Rotater = gun.Spawner = gun.Spawner2 = eye.transform;
            // Masks of ~0 lets the gun's ray hit any layer.
            gun.ShootSpeed = 40; gun.Masks = ~0; gun.Shot = body.GetComponent<AudioSource>();
            gun.WJ = Make<WindowJumping>("WindowJumping");
            gun.Smoke = gun.SpawnImpact = gun.Impactus = gun.BloodEffect = Obj("Effect");
            Frames(2);
        }

        /// <summary>Frames, with the engine's part of the Shoot clip: its event fires the gun as the clip starts.</summary>
        void Run(float seconds)
        {
            // 60 frames per second, rounded up: 0.1 s gives 6 frames and 1.3 s gives 78.
            for (int i = 0; i < System.Math.Ceiling(seconds * 60); i++)
            {
                Frames();
                bool shooting = robot.Anim.IsPlaying("shoot");
                // Only the frame where the clip goes from stopped to playing fires.
                if (shooting && !wasShooting) gun.Shoot();
                wasShooting = shooting;
            }
        }

        /// <summary>Puts the player on the robot's path, 6 units ahead of it.</summary>
        void StepInFront()
        {
            // Six units ahead is within its 10-unit view range.
            player.transform.position = robot.transform.position + robot.transform.forward * 6;
            Run(0.1f);
        }

        [Fact]
        public void RobotPatrols_SeesThePlayer_StandsAndShootsHim_ThenGoesBackToItsSpawn()
        {
            Run(1);
            // Patrol keeps x at 0 to three decimals while z moves away from 0.
            Assert.Equal(0, robot.transform.position.x, 3);
            Assert.NotEqual(0, robot.transform.position.z, 1);
            Assert.False(robot.IsChasing);
            StepInFront();
            Assert.True(robot.IsChasing && robot.Talk.isPlaying);
            Vector3 stand = robot.transform.position;
            // The player lives through 1.3 s of shooting but is dead by 1.8 s. The robot must not
            // have moved from where it stopped.
            Run(1.3f);
            Assert.False(status.Killed);
            Run(0.5f);
            Assert.Equal(stand, robot.transform.position);
            Assert.True(status.Killed && robot.GetComponent<AudioSource>().mute);
            Assert.False(player.activeSelf || robot.Agent.enabled);
            // 23 s later it is back at the spawn with its agent turned on again.
            Run(23);
            Assert.Equal(spawn.position, robot.transform.position);
            Assert.True(robot.Agent.enabled);
            NoErrors();
        }

        [Fact]
        public void PlayerGetsBehindAWall_RobotGivesUpAfterFourSeconds()
        {
            Run(1);
            StepInFront();
            Assert.True(robot.Seeing);
            // A 4 by 4 by 0.5 wall, 3 units ahead and turned to the robot's facing, blocks its
            // line to the player at 6 units.
            var wall = Obj("Wall", robot.transform.position + robot.transform.forward * 3);
            wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.5f);
            wall.transform.rotation = robot.transform.rotation;
            // Still chasing at 3.9 s without sight, given up by 4.1 s, and then moving more than a
            // unit in the next half second.
            Run(3.9f);
            Assert.True(robot.IsChasing);
            Assert.False(robot.Seeing || status.Killed);
            Run(0.2f);
            Assert.False(robot.IsChasing);
            Vector3 at = robot.transform.position;
            Run(0.5f);
            Assert.True(Vector3.Distance(at, robot.transform.position) > 1);
            NoErrors();
        }

        /// <summary>Backing off past its 10-unit view range in plain sight counts as lost sight: no more shots, and it gives up after four seconds.</summary>
        [Fact]
        public void PlayerBacksOutOfViewRange_RobotStopsShootingAndGivesUp()
        {
            Run(1);
            StepInFront();
            // Fifteen units is beyond the 10-unit view range.
            player.transform.position = robot.transform.position + robot.transform.forward * 15;
            Run(4.1f);
            Assert.False(robot.IsChasing || robot.Seeing || status.Killed);
            NoErrors();
        }

        [Fact]
        public void PlayerShootsTheRobot_ItDiesAndNeverFiresAgain()
        {
            Run(1);
            // Gives the player a shotgun on a camera child of the player.
            Shotgun(Child("PlayerCamera", player.transform).transform, player).PlayerStatus = status;
            StepInFront();
            // Turns the player to face the robot so the tapped shot is aimed at it.
            player.transform.rotation = Quaternion.LookRotation(robot.transform.position - player.transform.position);
            Input.Tap(KeyCode.Mouse0);
            Run(0.1f);
            Assert.True(robot.Dead && robot.DeadNoise.activeSelf && robot.Anim.IsPlaying("die"));
            Assert.False(robot.Agent.enabled);
            Run(5);
            // Five seconds on, a dead robot has neither shot the player nor left the gun in a
            // shooting state.
            Assert.False(status.Killed || gun.Shooting);
            NoErrors();
        }

        /// <summary>Grandpa's shotgun (ShootLogic) kills the robot that stands between him and the player.</summary>
        [Fact]
        public void GrandpasShotHitsTheRobotInTheWay_RobotDiesAndThePlayerLives()
        {
            var shot = Make<ShootLogic>("GrandpaGun");
            // The barrel is at (0, 1, 0) and the player at x 20; moving the robot to x 10 puts it
            // on the line between them.
            shot.Rotater = Obj("Barrel", new Vector3(0, 1, 0)).transform;
            shot.Target = player.transform; shot.Status = status;
            // The player can be hit, so only the robot in the way keeps the player alive.
            shot.ShootSpeed = 40; shot.LayersShoot = ~0; shot.CanPlayerGetShoot = true;
            Run(0.1f);
            robot.transform.position = new Vector3(10, 1, 0);
            shot.Shoot();
            Run(1);
            Assert.True(robot.Dead);
            Assert.False(shot.Shooting || status.Killed);
            NoErrors();
        }
    }
}
