// Stand-in for UnityEngine's physics value types (Bounds, Ray, RaycastHit, Collision, ContactPoint, LayerMask, QueryTriggerInteraction, ForceMode): plain holders with real math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Axis-aligned box given by its centre and size.</summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        internal static Bounds FromMinMax(Vector3 min, Vector3 max) { return new Bounds((min + max) * 0.5f, max - min); }
    }

    /// <summary>A half line: origin and unit direction.</summary>
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    /// <summary>What a ray or sweep hit.</summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        internal float distance;
        /// <summary>The hit collider's Rigidbody transform when it has one, else the collider's own.</summary>
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody rb = collider.AttachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        /// <summary>Points away from the other collider, toward the receiver.</summary>
        public Vector3 normal;
    }

    /// <summary>Passed to OnCollisionEnter: describes the other collider.</summary>
    public class Collision
    {
        internal Collider other;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return other != null ? other.gameObject : null; } }
        internal Collision(Collider other, ContactPoint contact) { this.other = other; contacts = new[] { contact }; }
    }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }

    /// <summary>A set of layers as a bit mask; the layer names come from a fixed table.</summary>
    public struct LayerMask
    {
        int mask;
        // Unity's built-in layers and the user layers that src names.
        static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "Ignore Raycast", 2 },
            { "Item", 8 }, { "Door", 9 }, { "EnemyPass", 10 }, { "Moves", 11 }, { "Noisy", 12 },
            { "GrannyParent", 13 }, { "Non-Ground", 14 },
        };
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
        /// <summary>The layer index for a name, -1 when there is no such layer.</summary>
        public static int NameToLayer(string layerName)
        {
            int l;
            return layerName != null && Layers.TryGetValue(layerName, out l) ? l : -1;
        }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            if (layerNames == null) return 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
