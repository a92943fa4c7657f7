using UnityEngine;

namespace Game.Tests
{
    /// <summary>Scene parts that several job areas (G11 to G18) build alike: boxes and triggers, sounds, clips, a walking player, a shotgun.</summary>
    public abstract class SceneParts : World
    {
        /// <summary>A box collider (a trigger unless said otherwise) on a new object, with a component of T.</summary>
        protected static T Box<T>(string name, Vector3 at, Vector3 size, bool trigger = true, int layer = 0) where T : Component
        {
            var go = Obj(name, at);
            go.layer = layer;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = trigger; box.size = size;
            return go.AddComponent<T>();
        }

        /// <summary>An AudioSource with a clip of the given length.</summary>
        protected static AudioSource Sound(string name, float length = 100)
        {
            var s = Make<AudioSource>(name);
            s.clip = new AudioClip { name = name, length = length };
            return s;
        }

        /// <summary>Adds clips of the given length (looping when length is 0, as 1 s loops) by name.</summary>
        protected static Animation Clips(Animation anim, float length, params string[] names)
        {
            foreach (var n in names)
                anim.AddClip(new AnimationClip { name = n, length = length > 0 ? length : 1, wrapMode = length > 0 ? WrapMode.Default : WrapMode.Loop }, n);
            return anim;
        }

        /// <summary>A child object at a local position (Obj places children in world space).</summary>
        protected static GameObject Child(string name, Transform parent, Vector3 local = default)
        {
            var go = Obj(name, parent: parent);
            go.transform.localPosition = local;
            return go;
        }

        /// <summary>A floor (tag golv) and the player at `at`, walking with MobileFPS, with its camera 0.6 above.</summary>
        protected static MobileFPS Walker(Vector3 at)
        {
            Obj("Floor", new Vector3(0, -0.5f, 0), "golv").AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            var player = Obj("Player", at, "Player");
            var fps = player.AddComponent<MobileFPS>();
            fps.characterController = player.AddComponent<CharacterController>();
            fps.FallingHolder = player.AddComponent<FallingHolder>();
            fps.groundCheck = Child("GroundCheck", player.transform, new Vector3(0, -1, 0)).transform;
            fps.playerCamera = Child("Camera", player.transform, new Vector3(0, 0.6f, 0)).transform;
            fps.CameraAnim = Clips(fps.playerCamera.gameObject.AddComponent<Animation>(), 0, "idle", "HeadBobAnimation", "HeadBobAnimation2", "HeadBobAnimation3");
            return fps;
        }

        protected static void Walk(float seconds) { Input.SetAxis("Vertical", 1); Seconds(seconds); Input.SetAxis("Vertical", 0); }

        /// <summary>A loaded shotgun in hand (H_SG) that fires along the camera on Mouse0.</summary>
        protected static PickRay Shotgun(Transform cam, GameObject player, int layers = ~0)
        {
            var ray = cam.gameObject.AddComponent<PickRay>();
            ray.Player = player;
            ray.H_SG = Child("H_SG", cam);
            Clips(Child("ShotgunModel", ray.H_SG.transform).AddComponent<Animation>(), 0.5f, "Shoot");
            ray.LoadedGun = true; ray.ShootKey = KeyCode.Mouse0;
            ray.RayShoot1 = cam; ray.Gun1RayDistance = 40; ray.GunLayers = layers;
            return ray;
        }
    }
}
