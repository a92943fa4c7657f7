// Stand-in for UnityEngine.AI (NavMeshAgent, NavMesh, NavMeshHit, NavMeshObstacle): agents walk straight lines, no mesh; a carving obstacle's collider stops them.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    /// <summary>Agent that the frame loop moves straight toward its destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        /// <summary>Held only; the straight-line walk moves the transform itself.</summary>
        public float baseOffset;

        bool stopped, pathSet;
        Vector3 target;

        /// <summary>The move of the last frame divided by its length; zero while standing.</summary>
        public Vector3 velocity { get; private set; }
        /// <summary>Paths are straight lines, known at once.</summary>
        public bool pathPending => false;
        /// <summary>On the (imagined) mesh while the component is enabled on an active object.</summary>
        public bool isOnNavMesh => isActiveAndEnabled;
        /// <summary>Set by SetDestination, cleared by ResetPath, on disabling, and once the destination itself is reached.</summary>
        public bool hasPath => pathSet;
        /// <summary>The path's next corner: the destination itself on a straight path.</summary>
        public Vector3 steeringTarget => pathSet ? target : (transform != null ? transform.position : Vector3.zero);

        public Vector3 destination
        {
            get => targetKept ? target : (transform != null ? transform.position : Vector3.zero);
            set => SetDestination(value);
        }
        bool targetKept;

        public bool isStopped
        {
            get { if (!Ready("isStopped")) return false; return stopped; }
            set { if (!Ready("isStopped")) return; stopped = value; if (value) velocity = Vector3.zero; }
        }

        /// <summary>Straight-line distance to the destination while there is a path, 0 without one.</summary>
        public float remainingDistance
        {
            get
            {
                if (!Ready("remainingDistance")) return float.PositiveInfinity;
                return pathSet ? Vector3.Distance(transform.position, target) : 0f;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!Ready("SetDestination")) return false;
            this.target = target;
            pathSet = true;
            targetKept = true;
            return true;
        }

        public void ResetPath()
        {
            if (!Ready("ResetPath")) return;
            ClearPath();
        }

        void ClearPath() { pathSet = false; targetKept = false; velocity = Vector3.zero; }

        // Unity logs this error (and does nothing) when these calls reach an agent that is not on a NavMesh.
        bool Ready(string what)
        {
            if (isOnNavMesh) return true;
            Debug.LogError("\"" + what + "\" can only be called on an active agent that has been placed on a NavMesh.");
            return false;
        }

        internal override void OnActiveChanged()
        {
            // A disabled agent leaves the NavMesh and loses its path.
            if (!isActiveAndEnabled) ClearPath();
        }

        protected internal override void OnCloned(Component source)
        {
            ClearPath();
        }

        /// <summary>One frame of movement for every enabled agent on an active object (called by the frame loop after Update).</summary>
        internal static void StepAll(float dt)
        {
            var agents = new List<NavMeshAgent>();
            foreach (var go in Engine.Objects.ToArray())
                if (go != null && go.activeInHierarchy) agents.AddRange(go.GetComponents<NavMeshAgent>());
            foreach (var a in agents) if (a != null && a.isActiveAndEnabled) a.Step(dt);
        }

        void Step(float dt)
        {
            if (dt <= 0f) return;
            if (!pathSet || stopped || speed <= 0f) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position;
            Vector3 to = target - pos;
            float dist = to.magnitude;
            if (dist <= 1e-4f) { velocity = Vector3.zero; pathSet = false; return; }
            if (dist <= stoppingDistance) { velocity = Vector3.zero; return; }
            // Walks until just inside stoppingDistance, never past the destination.
            float move = Mathf.Min(speed * dt, Mathf.Min(dist, dist - stoppingDistance + 1e-4f));
            bool arrived = dist - move <= 1e-4f;
            Vector3 next = arrived ? target : pos + to * (move / dist);
            if (Carved(pos, next)) { velocity = Vector3.zero; return; }
            Vector3 step = next - pos;
            transform.position = next;
            velocity = step / dt;
            Vector3 flat = new Vector3(step.x, 0f, step.z);
            if (flat.sqrMagnitude > 1e-10f) transform.rotation = Quaternion.LookRotation(flat);
            if (arrived) pathSet = false;
        }

        /// <summary>A carving obstacle cuts the mesh: an agent cannot step into the bounds of its
        /// object's collider from outside them.</summary>
        static bool Carved(Vector3 from, Vector3 to)
        {
            foreach (var go in Engine.Objects.ToArray())
            {
                if (go == null || !go.activeInHierarchy) continue;
                var obstacle = go.GetComponent<NavMeshObstacle>();
                var shape = obstacle != null && obstacle.enabled && obstacle.carving ? go.GetComponent<Collider>() : null;
                if (shape == null) continue;
                Bounds b = shape.bounds;
                if (Physics.SegmentBoxDistance(from, from, b) > 1e-4f && Physics.SegmentBoxDistance(from, to, b) <= 1e-4f) return true;
            }
            return false;
        }
    }

    /// <summary>Result of a NavMesh query.</summary>
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    /// <summary>Queries on the walkable area; without a baked mesh every point counts as walkable.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Answers the given point itself: it is taken to lie on the mesh.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    /// <summary>Holder of an obstacle's carving flag; while it carves, agents do not step into its object's collider.</summary>
    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }
}
