/*
 * Fires the house's weapons at the enemies: the crossbow dart, pepper spray, charged baton and
 * double barrel. Each test builds a House, hangs the weapon objects under the player camera
 * through Held, sets the raycaster fields the weapon reads, starts the day, then taps keys and
 * steps the engine. Fly moves a shot dart between engine steps so that its trigger can reach
 * Granny.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Xunit;

namespace Game.Tests
{
    public class G6WeaponsTests : World
    {
        /// <summary>The engine's physics part for a shot body: it moves along its velocity until it
        /// turns kinematic (stuck) or the time is up.</summary>
        internal static void Fly(Rigidbody body, float seconds)
        {
            // The loop runs seconds divided by the frame time, rounded up; a destroyed body is
            // skipped but the engine keeps stepping.
            for (int i = 0; i < seconds / Engine.FrameTime; i++)
            {
                if (body && !body.isKinematic) body.transform.position += body.linearVelocity * Engine.FrameTime;
                Engine.Step();
            }
        }

        static GameObject Held(House h, string name)
        {
            // The held item is parented with its local pose kept at zero, so it sits exactly at
            // the camera.
            var item = new GameObject(name);
            item.transform.SetParent(h.PlayerCam.transform, false);
            return item;
        }

        [Fact]
        public void The_crossbow_loaded_with_a_dart_shoots_it_into_Granny_and_puts_her_down()
        {
            var h = G10KnockoutTests.Bodies(House.At(0, 12));
            // The dart on the shelf is on layer 8 with the arrow tag, and the ray mask only
            // includes layer 8, so looking right can hit nothing else.
            House.Box("TranquilizerDart", House.At(2, 12) + new Vector3(0, 0.7f, 0), new Vector3(0.5f, 0.2f, 0.5f), 8, tag: "arrow");
            h.Ray.Ring = new GameObject("Ring");
            h.Ray.RaycastDis = 3f; h.Ray.LayersIncluded = 1 << 8;
            h.Ray.H_CR = Held(h, "H_CR");
            h.Ray.ShootSpeed = 30f;
            h.Ray.SpawnDart = Held(h, "SpawnDart").transform;
            h.Ray.SpawnDart.localPosition = new Vector3(0, 0, 0.6f);
            var dart = h.Prefab("Dart");
            dart.AddComponent<Rigidbody>();
            var tip = dart.AddComponent<BoxCollider>();
            tip.size = new Vector3(0.1f, 0.1f, 0.4f); tip.isTrigger = true;
            dart.AddComponent<Dart>();
            h.Ray.DartShoot = dart;

            h.Player.transform.rotation = Quaternion.LookRotation(Vector3.right); // at the dart on the shelf
            Engine.Run(0.1f);
            Assert.True(h.Ray.Ring.activeSelf);
            Input.Tap(KeyCode.E);
            Engine.Run(0.1f);
            // Picking the dart up charges the crossbow and removes the shelf dart.
            Assert.True(h.Ray.IsCharged);
            Assert.Null(GameObject.Find("TranquilizerDart"));

            h.StartDay();
            Assert.True(h.Granny.IsChasing);
            h.Player.transform.rotation = Quaternion.LookRotation(Vector3.back); // at Granny
            Input.Tap(KeyCode.Mouse0);
            Engine.Step();
            Assert.False(h.Ray.IsCharged);
            var shot = GameObject.Find("Dart(Clone)");
            // The shot leaves at ShootSpeed, 30 units per second, so Fly's half second carries it
            // up to 15 units.
            Assert.Equal(30f, shot.GetComponent<Rigidbody>().linearVelocity.magnitude, 3);
            Fly(shot.GetComponent<Rigidbody>(), 0.5f);
            // The hit puts Granny into her dying state, with the dart stuck to her and her agent
            // off.
            Assert.True(h.Granny.IsDying);
            Assert.True(h.Granny.Anim.IsPlaying("Tranquilized"));
            Assert.Same(h.Granny.transform, shot.transform.parent);
            Assert.False(h.Granny.Agent.enabled);

            // Within 1.7 s she is counted as killed and hidden, and the dart has been unparented
            // before she was deactivated.
            Assert.True(House.Until(() => h.EC.GrannyKilled, 1.7f));
            Assert.False(h.Granny.gameObject.activeSelf);
            Assert.Equal("Granny is now gone for 1 minute", h.GrannyGone.text);
            Assert.Null(shot.transform.parent); // fell out of her before she dropped
            NoErrors();
        }

        [Fact]
        public void Pepper_spray_stuns_Granny_for_a_moment_and_blinds_her_for_half_a_minute()
        {
            PlayerPrefs.SetInt("Diff", 1);
            // The player stands 8 units in front of Granny, facing her, so she chases as soon as
            // the day starts.
            var h = new House(player: House.At(0, 8), granny: House.At(0, 0));
            h.Player.transform.rotation = Quaternion.LookRotation(Vector3.back);
            var eye = new GameObject("PepperGrannyEye");
            eye.transform.SetParent(h.Granny.transform, false);
            // The eye child carries the hit handler that a particle collision passes to Granny.
            eye.AddComponent<P_hitGranny>().Granny = h.Granny;
            h.Ray.H_SPRAY = Held(h, "H_SPRAY");
            // One spray is loaded, so the second press below finds the can empty.
            h.Ray.SprayLeft = 1;
            h.Ray.EffectSpray = h.Ray.H_SPRAY.AddComponent<ParticleSystem>();
            h.Ray.EffectSpray.gameObject.AddComponent<SprayPower>();
            var main = h.Ray.EffectSpray.main; main.loop = false; main.startLifetime = 0.5f;
            h.Ray.T_NeedShit = new GameObject("NeedText", typeof(TextMeshProUGUI));

            h.StartDay();
            Assert.True(h.Granny.IsChasing);
            Input.Tap(KeyCode.Mouse0);
            Engine.Step();
            Assert.Equal(0, h.Ray.SprayLeft);
            // Particle physics does not run here, so the collision message is sent by hand with
            // the eye as the object hit.
            h.Ray.EffectSpray.gameObject.SendMessage("OnParticleCollision", eye); // a particle reaches her eyes
            Assert.True(h.Granny.PepperedEnemy);
            Assert.True(h.Granny.IsBlind);
            Assert.False(h.Granny.IsChasing);
            Assert.True(h.Granny.Anim.IsPlaying("Pepper"));
            // The stun lasts under 2.6 s; after it she walks but, being blind, does not chase the
            // player in front of her.
            Engine.Run(2.6f);
            Assert.False(h.Granny.PepperedEnemy);
            Assert.True(h.Granny.IsWalking);
            Assert.False(h.Granny.IsChasing); // blind: the player in front of her goes unseen
            // At 22.6 s she is still blind, and blindness ends within 11 s more.
            Engine.Run(20f);
            Assert.True(h.Granny.IsBlind);
            Assert.False(h.Granny.IsChasing);

            h.Ray.EffectSpray.Stop();
            Input.Tap(KeyCode.Mouse0);
            Engine.Step();
            Assert.Equal("It's empty", h.Ray.T_NeedShit.GetComponent<TMP_Text>().text);
            Assert.True(House.Until(() => !h.Granny.IsBlind, 11f));
            NoErrors();
        }

        [Theory]
        [InlineData(0f, false)]
        [InlineData(1f, true)]
        public void The_charged_baton_kills_Grandpa_asleep_in_his_bed(float charge, bool killed)
        {
            PlayerPrefs.SetInt("Diff", 1);
            // Granny is placed far away so that only Grandpa's bed routine matters.
            var h = new House(player: House.At(20, -20), granny: House.At(-30, -30), grandpa: House.At(0, 0));
            // His single waypoint is Nav7; reaching it sends him to bed, which switches the
            // sleeping body on and Grandpa off.
            h.Grandpa.Waypoints = new List<Transform> { House.Point("Nav7", House.At(0, 6)) };
            h.EC.Bedroom1Spot = House.Point("Bedroom1", House.At(20, -10));
            h.EC.GrandpaBed = new GameObject("GrandpaSleeping");
            House.Box("GrandpaHitBody", Vector3.zero, new Vector3(1, 2, 2)).transform.SetParent(h.EC.GrandpaBed.transform, false);
            h.EC.GrandpaBed.SetActive(false);
            h.Ray.H_BATON = Held(h, "H_BATON");
            // Charge 1 kills him in bed; charge 0 only shows a hint. Either way the charge ends at
            // 0.
            h.Ray.ChargePoints = charge;
            h.Ray.Ring = new GameObject("Ring");
            // The mask is the default layer only, where the sleeping hit body lies.
            h.Ray.RaycastDis = 3f; h.Ray.LayersIncluded = 1;
            h.Ray.EnemyControl = h.EC;
            h.Ray.T_NeedShit = new GameObject("NeedText", typeof(TextMeshProUGUI));

            h.StartDay();
            Assert.True(House.Until(() => h.EC.GrandpaBed.activeSelf, 5f)); // he went to bed at Nav7
            Assert.False(h.Grandpa.gameObject.activeSelf);
            h.Walk(House.At(20, -12)); // up to the bed, looking at him
            Assert.True(h.Ray.Ring.activeSelf);
            Input.Tap(KeyCode.E);
            Engine.Step();
            Assert.Equal(killed, h.EC.GrandpaKilled);
            Assert.Equal(!killed, h.EC.GrandpaBed.activeSelf);
            Assert.Equal(0f, h.Ray.ChargePoints);
            if (killed) Assert.Equal("Grandpa is now gone for 1.5 minutes", h.GrandpaGone.text);
            else Assert.Equal("I could electrocute him", h.Ray.T_NeedShit.GetComponent<TMP_Text>().text);
            NoErrors();
        }

        [Fact]
        public void The_double_barrel_fires_twice_on_Grandpa_then_clicks_empty()
        {
            PlayerPrefs.SetInt("Diff", 1);
            // Grandpa is 10 units in front of the player, inside the 30-unit gun range.
            var h = new House(player: House.At(0, 10), granny: House.At(-30, -30), grandpa: House.At(0, 0));
            h.Player.transform.rotation = Quaternion.LookRotation(Vector3.back);
            var gun = h.Ray.H_DSH = Held(h, "H_DSH");
            var anim = gun.AddComponent<Animation>();
            // Both clips last 0.5 s, which is why the waits below are 0.6 s: each lets a clip
            // finish before the next shot.
            anim.AddClip(new AnimationClip { name = "ShootShooty", length = 0.5f }, "ShootShooty");
            anim.AddClip(new AnimationClip { name = "ShootShootyEmpty", length = 0.5f }, "ShootShootyEmpty");
            var sounds = gun.AddComponent<ShotgunHandSounds>();
            sounds.Casing = h.Prefab("Casing");
            sounds.Casing.AddComponent<Rigidbody>();
            sounds.CasingShot = gun.transform;
            h.Ray.AmmoAmount = 2;
            h.Ray.RayShoot2 = h.PlayerCam.transform; h.Ray.Gun2RayDistance = 30f;
            // The mask hits every layer except Ignore Raycast.
            h.Ray.GunLayers = ~(1 << House.IgnoreRaycast);
            h.Ray.EnemyControl = h.EC;
            h.Ray.EmptyGun = new AudioClip { name = "Empty", length = 0.3f };
            var click = h.PlayerCam.AddComponent<AudioSource>();

            h.StartDay();
            Assert.True(h.Grandpa.IsChasing);
            Input.Tap(KeyCode.Mouse0);
            Engine.Step();
            sounds.ShootSound(); // the shot clip's event
            // The first shot uses one of the two shells, plays the firing clip, kills Grandpa and
            // drops a casing.
            Assert.Equal(1f, h.Ray.AmmoAmount);
            Assert.True(anim.IsPlaying("ShootShooty"));
            Assert.True(h.EC.GrandpaKilled);
            Assert.NotNull(GameObject.Find("Casing(Clone)"));
            Engine.Run(0.6f);
            Input.Tap(KeyCode.Mouse0);
            Engine.Step();
            // The second shot uses the last shell and plays the empty clip.
            Assert.Equal(0f, h.Ray.AmmoAmount);
            Assert.True(anim.IsPlaying("ShootShootyEmpty"));
            Engine.Run(0.6f);
            Input.Tap(KeyCode.Mouse0);
            Engine.Step();
            // A third press with no ammo only plays the empty click on the camera's audio source.
            Assert.True(click.isPlaying);
            NoErrors();
        }
    }
}
