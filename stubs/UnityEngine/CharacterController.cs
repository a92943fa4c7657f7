// Stand-in for UnityEngine's CharacterController: an upright capsule collider whose Move shifts the transform without collision resolution.
using System;

namespace UnityEngine
{
    /// <summary>Passed to OnControllerColliderHit for each solid collider the controller touches after a Move.</summary>
    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    /// <summary>An upright capsule (it does not turn with the transform).</summary>
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float height = 2f;
        public float radius = 0.5f;
        const float SkinWidth = 0.08f;

        float WorldRadius { get { Vector3 s = transform.lossyScale; return Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)); } }
        float WorldHalfHeight { get { return Mathf.Max(Mathf.Abs(height) * 0.5f * Mathf.Abs(transform.lossyScale.y), WorldRadius); } }

        internal override void LocalBox(out Vector3 c, out Vector3 half) { c = center; half = CapsuleCollider.CapsuleHalf(radius, height, 1); }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius;
            return new Bounds(transform.TransformPoint(center), new Vector3(r, WorldHalfHeight, r) * 2f);
        }

        /// <summary>Colliders on this object or below it in the hierarchy.</summary>
        bool Own(Collider c)
        {
            Transform mine = transform;
            for (Transform t = c.transform; t != null; t = t.parent) if (t == mine) return true;
            return false;
        }

        bool Solid(Collider c) { return !c.isTrigger && !Own(c) && !Physics.IsIgnored(this, c); }

        /// <summary>Moves the transform by motion (nothing happens while disabled or inactive), then sends
        /// OnControllerColliderHit for each solid collider the capsule touches.</summary>
        public void Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            transform.position = transform.position + motion;
            if (motion.sqrMagnitude < 1e-12f) return;
            Bounds me = WorldBounds();
            Vector3 dir = motion.normalized;
            foreach (Collider c in Physics.LiveColliders())
            {
                if (!Solid(c) || !Physics.Overlaps(me, c.bounds, SkinWidth)) continue;
                if (this == null || !gameObject.activeInHierarchy) return;
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = dir },
                    SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>True when a solid collider lies under the capsule's bottom within the skin width
        /// plus 0.1: the capsule's radius swept down from its centre, so (as in the engine) a capsule
        /// still rests on a ledge until it has moved a radius past its edge.</summary>
        public bool isGrounded
        {
            get
            {
                if (this == null || !gameObject.activeInHierarchy) return false;
                Bounds b = WorldBounds();
                float r = WorldRadius;
                RaycastHit hit;
                return Physics.Cast(b.center, new Vector3(0f, -1f, 0f), r, b.extents.y - r + SkinWidth + 0.1f, Physics.AllLayers,
                    QueryTriggerInteraction.Ignore, c => !Solid(c), out hit);
            }
        }
    }
}
