/*
 * Checks whether an enemy's head bone turns to face the player's head. Each case builds a player
 * with a head child and an enemy carrying AI_Granny, a NavMeshAgent, a BoneController and a head
 * bone under a spine. After three frames it compares the head's forward direction with the
 * direction to the player's head. The head is expected to turn only in the "fallback" case. In the
 * "motor" case the motor is instead expected to take the player's head as its target.
 */
using com.ootii.Actors.BoneControllers;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
    /// <summary>An enemy's stare reaches its head through BoneLookFallback where the bone
    /// controller has no LookAtMotor.</summary>
    public class LookAtTests : World
    {
        [Theory]
        [InlineData("fallback", true)]
        [InlineData("disabled", false)]
        [InlineData("motor", false)]
        public void GrannysHeadTurnsToThePlayersHead(string setup, bool turns)
        {
            var player = Obj("Player", new Vector3(6, 0, 3), "Player");
            var playerHead = Obj("PlayerHead", new Vector3(6, 1.6f, 3), parent: player.transform).transform;
            var granny = Obj("Granny");
            var ai = granny.AddComponent<AI_Granny>();
            ai.Agent = granny.AddComponent<NavMeshAgent>();
            ai.Player = player.transform;
            ai.PlayerStatus = Make<PlayerStatus>("PlayerStatus");
            ai.PlayerHead = playerHead;
            ai.BC = granny.AddComponent<BoneController>();
            // The head bone is named and nested like a rig's head under a spine, so the stare code
            // has to find it by that name beneath the enemy.
            var head = Obj("mixamorig:Head", new Vector3(0, 1.7f, 0), parent: Obj("Spine", parent: granny.transform).transform).transform;
            // The motor is created in every case but only added to the bone controller in the
            // "motor" case, so the Assert.Same below only runs where the motor is attached.
            var motor = new LookAtMotor();
            if (setup == "motor") ai.BC.Motors.Add(motor);
            if (setup == "disabled") ai.BC.enabled = false;

            Frames(3);
            Vector3 toTarget = (playerHead.position - head.position).normalized;
            // A dot product above 0.999 means the head points within about 2.6 degrees of the
            // target, since acos(0.999) is roughly 0.045 rad.
            Assert.Equal(turns, Vector3.Dot(head.forward, toTarget) > 0.999f);
            if (setup == "motor") Assert.Same(playerHead, motor.TargetTransform);
            NoErrors();
        }
    }
}
