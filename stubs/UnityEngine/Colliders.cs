// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider and MeshCollider: shapes measured by their world axis-aligned bounds (a MeshCollider is a unit box scaled by its transform), no solver.
using System;

namespace UnityEngine
{
    /// <summary>Base of every collider. Physics queries and trigger messages use the world
    /// axis-aligned box around the collider's local box.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The shape's box in the transform's local space: centre and half size.</summary>
        internal virtual void LocalBox(out Vector3 center, out Vector3 half) { center = Vector3.zero; half = new Vector3(0.5f, 0.5f, 0.5f); }

        /// <summary>World axis-aligned bounds: the eight corners of the local box transformed.</summary>
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds()
        {
            {
                Vector3 c, h;
                LocalBox(out c, out h);
                Transform t = transform;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = t.TransformPoint(new Vector3(c.x + ((i & 1) != 0 ? h.x : -h.x), c.y + ((i & 2) != 0 ? h.y : -h.y), c.z + ((i & 4) != 0 ? h.z : -h.z)));
                    min = Physics.Min(min, p);
                    max = Physics.Max(max, p);
                }
                return Bounds.FromMinMax(min, max);
            }
        }

        /// <summary>The point of the collider's box nearest to position; position itself when inside.</summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c, h;
            LocalBox(out c, out h);
            Transform t = transform;
            Vector3 l = t.InverseTransformPoint(position);
            l = new Vector3(Mathf.Clamp(l.x, c.x - h.x, c.x + h.x), Mathf.Clamp(l.y, c.y - h.y, c.y + h.y), Mathf.Clamp(l.z, c.z - h.z, c.z + h.z));
            return t.TransformPoint(l);
        }

        /// <summary>The Rigidbody on this object or its nearest parent that has one.</summary>
        internal Rigidbody AttachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        internal override void LocalBox(out Vector3 c, out Vector3 half) { c = center; half = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            // The radius scales with the largest axis of the lossy scale, so the local box is
            // widened on the smaller axes.
            Vector3 s = transform.lossyScale;
            float m = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            float r = Mathf.Abs(radius) * m;
            c = center;
            half = new Vector3(Safe(r, s.x), Safe(r, s.y), Safe(r, s.z));
        }
        internal static float Safe(float world, float scale) { float a = Mathf.Abs(scale); return a > 1e-6f ? world / a : 0f; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>Axis of the capsule: 0 x, 1 y, 2 z.</summary>
        public int direction = 1;
        internal override void LocalBox(out Vector3 c, out Vector3 half) { c = center; half = CapsuleHalf(radius, height, direction); }
        internal static Vector3 CapsuleHalf(float radius, float height, int direction)
        {
            float r = Mathf.Abs(radius), h = Mathf.Max(Mathf.Abs(height) * 0.5f, r);
            return new Vector3(direction == 0 ? h : r, direction == 1 ? h : r, direction == 2 ? h : r);
        }
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        // The shape is the unit box round the transform's origin (the base LocalBox): size it with
        // the transform's scale.
    }
}
