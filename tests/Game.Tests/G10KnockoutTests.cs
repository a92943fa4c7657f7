/*
 * Drives knock-out cases end to end in a built house: an enemy is downed by a shotgun shot, a
 * dart, a freeze or poison trap, or a locked steaming sauna. The tests then check the body that
 * takes the enemy's place, the gone-for message and the enemy's return. Bodies builds the Granny
 * body prefabs that the Granny cases share and hands them to the enemy controller. Each test then
 * adds its weapon or trap, calls StartDay, advances time with Engine.Step, Engine.Run or
 * House.Until, and ends with NoErrors.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class G10KnockoutTests : World
    {
        /// <summary>Granny's bodies as the scene's prefabs hold them: the ragdoll (R_Granny with its
        /// skin, face renderers and the bloody bat) and the frozen doll (Freeze_Granny), spawned at
        /// a spot on her; the bat's holder and its put-back spot.</summary>
        internal static House Bodies(Vector3 player)
        {
            // Both keys are written before the House is built. A case that needs another
            // difficulty or enemy overrides them after calling Bodies, as the sauna test does.
            PlayerPrefs.SetInt("Diff", 1);
            PlayerPrefs.SetInt("Granny", 1);
            var h = new House(player, House.At(0, 0));
            h.EC.GrannyStuff = new GameObject("Granny-Stuff");
            new GameObject("BatBloodyReposition");
            var spot = new GameObject("RagdollSpot").transform;
            // With worldPositionStays false the spot keeps its zero local position, so it rides at
            // Granny's origin wherever she is when she goes down.
            spot.SetParent(h.Granny.transform, false);
            h.EC.RagdollPSGranny = spot;

            var doll = h.Prefab("GrannyRagdoll");
            var r = doll.AddComponent<R_Granny>();
            r.Skin = doll.AddComponent<SkinnedMeshRenderer>();
            r.F1 = new GameObject("F1", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            r.F2 = new GameObject("F2", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            r.F1.transform.SetParent(doll.transform); r.F2.transform.SetParent(doll.transform);
            // The skin and face start white and the poisoned skin colour is pure green, so the
            // poison case can spot the blend by a high green and a low red channel.
            r.SkinC = r.FC = Color.white; r.SkinPoisoned = Color.green;
            r.TC = doll.AddComponent<Texture_Changing>();
            r.TC.Material = new Material((Shader)null);
            // The empty arrays leave the body scripts nothing to switch off.
            r.ObjectsDisable = new GameObject[0];
            r.Hand = r.PositionBatBloody = doll.transform;
            new GameObject("BatBloodyRagdoll").transform.SetParent(doll.transform);
            h.EC.RagdollGranny = doll;

            var frozen = h.Prefab("GrannyFreezeDoll");
            var f = frozen.AddComponent<Freeze_Granny>();
            // Same for the frozen doll: no parts to handle, and the doll itself is its own parent
            // object.
            f.Parts = new GameObject[0];
            f.ParentOfIt = frozen;
            h.EC.GrannyFreezeDoll = frozen;
            return h;
        }

        [Fact]
        public void Granny_shot_drops_for_the_difficultys_time_her_body_fades_and_she_comes_back_hunting()
        {
            // Granny stays at House.At(0, 0) as Bodies placed her, with the player at House.At(0,
            // 8).
            var h = Bodies(House.At(0, 8));
            House.Box("Wall", new Vector3(6, 1.5f, 8), new Vector3(0.5f, 3, 8));
            // Facing back turns the player toward Granny, so a ray cast from the player camera
            // (RayShoot1) can reach her.
            h.Player.transform.rotation = Quaternion.LookRotation(Vector3.back);
            var gun = new GameObject("H_SG");
            gun.transform.SetParent(h.PlayerCam.transform, false);
            new GameObject("ShotgunHand").AddComponent<Animation>().transform.SetParent(gun.transform);
            // The hand's Animation needs a Shoot clip for the shot to play; it is given a 0.5 s
            // one.
            gun.GetComponentInChildren<Animation>().AddClip(new AnimationClip { name = "Shoot", length = 0.5f }, "Shoot");
            h.Ray.H_SG = gun; h.Ray.LoadedGun = true;
            h.Ray.RayShoot1 = h.PlayerCam.transform; h.Ray.Gun1RayDistance = 30f;
            // Every layer except IgnoreRaycast can stop the shot.
            h.Ray.GunLayers = ~(1 << House.IgnoreRaycast);
            h.Ray.EnemyControl = h.EC;

            h.StartDay();
            // She must be chasing from the start, which shows she sees the player before he fires.
            Assert.True(h.Granny.IsChasing);
            // One tap and one step fire the gun: the gun unloads and the kill flag is set in that
            // same step. The swap to the ragdoll shows one step later.
            Input.Tap(KeyCode.Mouse0);
            Engine.Step();
            Assert.False(h.Ray.LoadedGun);
            Assert.True(h.EC.GrannyKilled);
            Engine.Step();
            Assert.False(h.Granny.gameObject.activeSelf);
            Assert.NotNull(GameObject.Find("GrannyRagdoll(Clone)"));
            Assert.True(h.GrannyGone.gameObject.activeSelf);
            // At difficulty 1 a shot gives 1.5 minutes. The dart and the traps below give 1 minute
            // at the same difficulty.
            Assert.Equal("Granny is now gone for 1.5 minutes", h.GrannyGone.text);

            // Out of her sight here, so on her return the last checks expect her walking, not
            // chasing.
            h.Walk(House.At(9, 8)); // behind the wall
            Engine.Run(34f); // 30 s on the floor, then a 3 s fade
            Assert.Null(GameObject.Find("GrannyRagdoll(Clone)"));
            Assert.False(h.Granny.gameObject.activeSelf);
            // The two runs add up to 89 s after the two steps, about the 90 s the message names.
            // She is still gone at 34 s but back after this.
            Engine.Run(55f);
            Assert.True(h.Granny.gameObject.activeSelf);
            Assert.False(h.EC.GrannyKilled);
            Assert.True(h.Granny.Agent.enabled);
            Assert.True(h.Granny.IsWalking);
            NoErrors();
        }

        [Fact]
        public void Grandpa_darted_falls_with_his_cane_and_is_back_a_minute_later()
        {
            PlayerPrefs.SetInt("Diff", 1);
            // Granny and the player are parked far off, so only Grandpa is in play.
            var h = new House(player: House.At(40, 40), granny: House.At(-30, -30), grandpa: House.At(0, 0));
            var spot = House.Point("GrandpaRagdollSpot", Vector3.zero);
            spot.SetParent(h.Grandpa.transform, false);
            h.EC.RagdollPSGrandpa = spot;
            var doll = h.Prefab("GranpaRagdoll");
            var r = doll.AddComponent<R_Grandpa>();
            r.Skin = doll.AddComponent<SkinnedMeshRenderer>();
            r.TC = doll.AddComponent<Texture_Changing>();
            r.TC.Material = new Material((Shader)null);
            r.ObjectsDisable = new GameObject[0];
            r.Cane = new GameObject("Cane");
            r.Cane.transform.SetParent(doll.transform);
            // The cane starts inactive; the check after the knock-out shows the ragdoll clone has
            // it switched on.
            r.Cane.SetActive(false);
            h.EC.RagdollGrandpa = doll;

            h.StartDay();
            var dart = House.Box("Dart", House.At(0, 8), new Vector3(0.1f, 0.1f, 0.4f), trigger: true);
            dart.AddComponent<Dart>();
            // At 25 units/s toward -z, the 0.5 s flight below covers 12.5 units from House.At(0,
            // 8) toward Grandpa.
            dart.AddComponent<Rigidbody>().linearVelocity = new Vector3(0, 0, -25); // thrown at him
            G6WeaponsTests.Fly(dart.GetComponent<Rigidbody>(), 0.5f);
            Assert.True(h.Grandpa.IsDying);
            // He is dying straight after the hit, and the kill flag must follow within 2 s.
            Assert.True(House.Until(() => h.EC.GrandpaKilled, 2f));
            Engine.Step();
            Assert.False(h.Grandpa.gameObject.activeSelf);
            Assert.Equal("Grandpa is now gone for 1 minute", h.GrandpaGone.text);
            Assert.True(GameObject.Find("GranpaRagdoll(Clone)").transform.Find("Cane").gameObject.activeSelf);
            // 61 s is the 1 minute of the message plus one second of slack; the ragdoll clone is
            // gone by then.
            Assert.True(House.Until(() => h.Grandpa.gameObject.activeSelf, 61f));
            Assert.Null(GameObject.Find("GranpaRagdoll(Clone)"));
            Assert.True(h.Grandpa.IsWalking);
            NoErrors();
        }

        [Theory]
        [InlineData("FreezeTrap")]
        [InlineData("MagicalFreeze")]
        [InlineData("PoisonTrap")]
        public void A_frozen_or_poisoned_Granny_goes_down_on_the_trap_and_returns_a_minute_later(string kind)
        {
            bool poisoned = kind == "PoisonTrap";
            var h = Bodies(House.At(0, -20));
            // A single waypoint beyond the trap sends her walk across it, while the player at
            // House.At(0, -20) stays out of the way.
            h.Granny.Waypoints = new List<Transform> { House.Point("Nav1b", House.At(0, 12)) };
            var trap = House.Box(kind, new Vector3(0, 0, 5), new Vector3(0.6f, 0.4f, 0.6f), trigger: true);
            trap.AddComponent<AudioSource>();
            if (poisoned)
            {
                var tp = trap.AddComponent<TrapPoison>();
                tp.Sys = trap.AddComponent<ParticleSystem>();
                tp.Sus = trap.GetComponent<AudioSource>();
                // The gas volume lies on IgnoreRaycast and starts inactive, so only the sprung
                // trap lets it poison her.
                tp.Trigger = House.Box("PoisonGas", new Vector3(0, 1, 5), new Vector3(4, 2, 4), House.IgnoreRaycast, true);
                tp.Trigger.AddComponent<Poisoning>();
                tp.Trigger.SetActive(false);
            }
            else if (kind == "MagicalFreeze") // the frost cloud of a freeze ornament
                trap.AddComponent<MagicalFreeze>().FrozeEffect = trap.GetComponent<AudioSource>();
            else
            {
                var fz = trap.AddComponent<Freezing>();
                fz.FreezeTrap = trap.AddComponent<MeshRenderer>();
                fz.FrozeEffect = trap.AddComponent<ParticleSystem>();
            }

            h.StartDay();
            Assert.True(h.Granny.IsWalking);
            Assert.True(House.Until(() => h.Granny.IsDying, 4f));
            // A frozen Granny stays active and plays Frozen. A poisoned one is deactivated as soon
            // as she is dying.
            Assert.Equal(!poisoned, h.Granny.gameObject.activeSelf); // frozen stiff, or at once down
            if (!poisoned) Assert.True(h.Granny.Anim.IsPlaying("Frozen"));
            Assert.True(House.Until(() => h.EC.GrannyKilled, 3f));
            Engine.Step();
            Assert.False(h.Granny.gameObject.activeSelf);
            Assert.Equal("Granny is now gone for 1 minute", h.GrannyGone.text);
            if (poisoned)
            {
                var body = GameObject.Find("GrannyRagdoll(Clone)").GetComponent<R_Granny>();
                Assert.True(body.Poisoned);
                Engine.Run(3f);
                // After 3 s the ragdoll skin has moved from the white set in Bodies toward its
                // green poisoned colour: green above 0.9 and red under 0.2.
                Assert.True(body.Skin.material.color.g > 0.9f && body.Skin.material.color.r < 0.2f);
            }
            else Assert.NotNull(GameObject.Find("GrannyFreezeDoll(Clone)"));

            Assert.True(House.Until(() => h.Granny.gameObject.activeSelf, 61f));
            Assert.True(h.Granny.IsWalking);
            Assert.Null(GameObject.Find("GrannyFreezeDoll(Clone)"));
            NoErrors();
        }

        [Theory]
        [InlineData(1, true, false)]
        [InlineData(4, false, false)]
        [InlineData(1, true, true)]
        public void Shut_in_the_steaming_sauna_an_enemy_dies_unless_the_difficulty_lets_them_break_the_handle(int diff, bool dies, bool grandpa)
        {
            // The prefs are set after Bodies, which writes Diff 1 and Granny 1, so the case's own
            // difficulty and enemy choice win. The grandpa case builds the house directly, with
            // Granny far away.
            var h = grandpa ? new House(House.At(6, 3), House.At(-30, -30), House.At(0, 0)) : Bodies(House.At(6, 3));
            PlayerPrefs.SetInt("Diff", diff);
            PlayerPrefs.SetInt("Granny", grandpa ? 0 : 1);
            // dynamic, because the Granny and Grandpa AIs are different types. This test reaches
            // both through members of the same names (Waypoints, Sdeath, IsInSauna, IsChasing,
            // transform).
            dynamic ai = grandpa ? h.Grandpa : h.Granny;
            System.Func<bool> killed = () => grandpa ? h.EC.GrandpaKilled : h.EC.GrannyKilled;
            // This wall sits between the player's start and the sauna. After the 4 s walk the
            // enemy is expected in the sauna and not chasing.
            House.Box("Wall", new Vector3(4.5f, 1.5f, 3), new Vector3(0.5f, 3, 6));
            ai.Waypoints = new List<Transform> { House.Point("SaunaBench", House.At(0, 10)) };
            var door = House.Box("BastuDoor", House.At(0, 7), new Vector3(2, 2, 0.2f), House.DoorLayer);
            var sauna = door.AddComponent<Sauna>();
            // The door starts open so the enemy can walk through to the bench.
            sauna.Door = door; sauna.Closed = false;
            door.AddComponent<UnityEngine.AI.NavMeshObstacle>();
            door.AddComponent<AudioSource>();
            Clips(door, "InnerdoorOpen_0", "InnerdoorClose_0", "InnerdoorLocked_0");
            sauna.Handle = House.Box("BastuBom", House.At(1.5f, 6.9f), new Vector3(0.4f, 2, 0.2f));
            Clips(sauna.Handle, "BastuBomNer", "BastuBomUpp");
            sauna.Switch = House.Box("BastuSpak", House.At(-1.5f, 6.9f), new Vector3(0.4f, 2, 0.2f));
            Clips(sauna.Switch, "BastuSpakOn", "BastuSpakOff");
            // The trigger volume around the bench records which enemy is inside (GrannyPresence or
            // GrandpaPresence).
            var death = House.Box("SaunaInside", House.At(0, 10), new Vector3(4, 2, 5.6f), House.IgnoreRaycast, true).AddComponent<SaunaDeath>();
            death.Sauna = sauna; death.Granny = h.Granny; death.Grandpa = h.GrandpaEyes.AI;
            sauna.Sdeath = ai.Sdeath = h.EC.SDeath = death;
            var hands = h.PlayerCam.AddComponent<DoorRay>();
            hands.Player = h.Player; hands.PlayerStatus = h.Status; hands.PickRay = h.Ray; hands.Sauna = sauna;
            hands.Ring = new GameObject("DoorRing"); hands.WJ = new GameObject("Window").AddComponent<WindowJumping>();
            // The player interacts with E within 3 units; each stop at House.At(x, 5) is in reach
            // of one sauna part.
            hands.InteractKey = KeyCode.E; hands.RaycastDis = 3f;

            h.StartDay();
            Engine.Run(4f);
            Assert.True(ai.IsInSauna);
            Assert.False(ai.IsChasing);
            // The order matters: shut the door, then put the handle on, then switch the steam on.
            // The 1.2 s per action outlasts the 0.5 s clips.
            foreach (var x in new[] { 0f, 1.5f, -1.5f }) // the door, its handle, the steam switch
            {
                h.Walk(House.At(x, 5));
                Input.Tap(KeyCode.E);
                Engine.Run(1.2f);
            }
            Assert.True(sauna.Closed && sauna.PutHandle && sauna.SwitchOn);
            Assert.True(grandpa ? death.GrandpaPresence : death.GrannyPresence);
            Assert.True(ai.IsChasing);
            // Worked timing: she is not dead after 8 s. The handle then comes off and back on (two
            // taps 0.6 s apart). No death follows for 12.5 s, but one comes within the next
            // second. So the stay restarts at the put-back and lasts between 12.5 and 13.5 s.
            if (dies) // the handle taken off and put back after 8 s: a new stay
            {
                Assert.False(House.Until(killed, 8f));
                // The player stands just behind the enemy and faces the handle, so both E taps
                // land on it.
                h.Walk(ai.transform.position + Vector3.back);
                h.PlayerCam.transform.LookAt(sauna.Handle.transform);
                Engine.Step();
                Input.Tap(KeyCode.E); Engine.Run(0.6f);
                Input.Tap(KeyCode.E); Engine.Run(0.6f);
                Assert.True(sauna.PutHandle);
                Assert.False(House.Until(killed, 12.5f));
                Assert.True(House.Until(killed, 1f));
            }
            // In the dying cases the flag is already set, so this returns at once. On difficulty 4
            // the enemy outlives all 14 s.
            Assert.True(House.Until(killed, 14f) == dies);
            Assert.Equal(dies, sauna.Closed);
            if (dies) Assert.Equal((grandpa ? "Grandpa" : "Granny") + " is now gone for 1 minute", (grandpa ? h.GrandpaGone : h.GrannyGone).text);
            else Assert.Equal("HandleRemoved", sauna.Handle.name);
            NoErrors();
        }

        /// <summary>
        /// Adds an Animation to the object, with a 0.5 s clip for each name, keyed by that name.
        /// </summary>
        static void Clips(GameObject on, params string[] names)
        {
            var anim = on.AddComponent<Animation>();
            foreach (var n in names) anim.AddClip(new AnimationClip { name = n, length = 0.5f }, n);
        }
    }
}
