// Stand-in for UnityEngine's Rigidbody (and HingeJoint): keeps the velocities and flags set on it; forces change the velocity, nothing is simulated.
using System;

namespace UnityEngine
{
    /// <summary>Holds velocity and flags. Forces change the velocities as for a mass and inertia
    /// of 1; a kinematic body ignores them. Nothing moves the transform.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool freezeRotation;
        public Vector3 linearVelocity;
        public Vector3 angularVelocity;

        static Vector3 Change(Vector3 v, ForceMode mode)
        {
            // mass 1: Force acts over one step (a frame: FixedUpdate runs once a frame), Impulse and
            // VelocityChange at once.
            return mode == ForceMode.Force ? v * Time.deltaTime : v;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            linearVelocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic || freezeRotation) return;
            angularVelocity += Change(torque, mode);
        }

        /// <summary>Pushes away from the explosion point lowered by upwardsModifier, with the force
        /// falling off linearly to nothing at radius (radius 0: full force at any distance).</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 pos = transform.position;
            float dist = (pos - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = pos - (explosionPosition - new Vector3(0f, upwardsModifier, 0f));
            if (dir.sqrMagnitude < 1e-12f) dir = new Vector3(0f, 1f, 0f);
            AddForce(dir.normalized * (explosionForce * scale), mode);
        }
    }

    /// <summary>A hinge: nothing but its presence.</summary>
    public class HingeJoint : Component
    {
    }
}
