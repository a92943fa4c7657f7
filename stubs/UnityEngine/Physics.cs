// Stand-in for UnityEngine's Physics: ray, line, sphere and capsule queries against the world axis-aligned bounds of live colliders, and the trigger/collision messages sent once a frame.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast (layer 2).</summary>
        internal const int DefaultRaycastLayers = ~(1 << 2);
        internal const int AllLayers = ~0;

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit h;
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, null, out h);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 d = end - start;
            return Cast(start, d, 0f, d.magnitude, layerMask, queryTriggerInteraction, null, out hitInfo);
        }

        /// <summary>Sweeps a sphere: a ray against each box grown by the radius. Colliders the
        /// sphere already overlaps at the origin are not hit.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, Mathf.Abs(radius), maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> r = new List<Collider>();
            foreach (Collider c in Query(layerMask, queryTriggerInteraction))
                if (SegmentBoxDistance(position, position, c.bounds) <= radius) r.Add(c);
            return r.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            foreach (Collider c in Query(layerMask, queryTriggerInteraction))
                if (SegmentBoxDistance(position, position, c.bounds) <= radius) return true;
            return false;
        }

        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            foreach (Collider c in Query(layerMask, queryTriggerInteraction))
                if (SegmentBoxDistance(start, end, c.bounds) <= radius) return true;
            return false;
        }

        /// <summary>Fills results with the colliders the capsule overlaps, as many as fit; returns the count.</summary>
        public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            int n = 0;
            if (results == null) return 0;
            foreach (Collider c in Query(layerMask, queryTriggerInteraction))
            {
                if (n >= results.Length) break;
                if (SegmentBoxDistance(point0, point1, c.bounds) <= radius) results[n++] = c;
            }
            return n;
        }

        /// <summary>Makes the pair send no trigger or collision messages (raycasts are unaffected).</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null) return;
            Pair p = new Pair(collider1, collider2);
            if (ignore) ignored.Add(p); else ignored.Remove(p);
        }

        internal static bool IsIgnored(Collider a, Collider b) { return ignored.Count > 0 && ignored.Contains(new Pair(a, b)); }

        // ---- geometry ----

        /// <summary>Live colliders on active objects, in scene order.</summary>
        internal static List<Collider> LiveColliders()
        {
            List<Collider> r = new List<Collider>();
            GameObject[] objs = Engine.Objects.ToArray();
            foreach (GameObject go in objs)
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c != null && c.enabled) r.Add(c);
            }
            return r;
        }

        static IEnumerable<Collider> Query(int layerMask, QueryTriggerInteraction q)
        {
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && q == QueryTriggerInteraction.Ignore) continue;
                yield return c;
            }
        }

        /// <summary>Nearest hit of a ray (radius 0) or swept sphere against the live colliders' bounds.
        /// Colliders the start already lies in are skipped; skip may exclude more.</summary>
        internal static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask,
            QueryTriggerInteraction q, Func<Collider, bool> skip, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float len = direction.magnitude;
            if (len < 1e-8f || maxDistance < 0f) return false;
            Vector3 dir = direction / len;
            bool found = false;
            foreach (Collider c in Query(layerMask, q))
            {
                if (skip != null && skip(c)) continue;
                Bounds b = c.bounds;
                Vector3 grow = new Vector3(radius, radius, radius);
                float t; Vector3 n;
                if (!RayBox(origin, dir, b.min - grow, b.max + grow, out t, out n)) continue;
                if (t > maxDistance || (found && t >= hitInfo.distance)) continue;
                found = true;
                hitInfo.collider = c;
                hitInfo.distance = t;
                hitInfo.normal = n;
                hitInfo.point = origin + dir * t - n * radius;
            }
            return found;
        }

        /// <summary>Slab test. Entry distance must be at or after the origin; the normal is the
        /// face entered.</summary>
        static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
        {
            tEnter = float.NegativeInfinity; float tExit = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int a = 0; a < 3; a++)
            {
                float oa = Axis(o, a), da = Axis(d, a), lo = Axis(min, a), hi = Axis(max, a);
                if (Mathf.Abs(da) < 1e-12f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
                if (near > tEnter)
                {
                    tEnter = near;
                    normal = Unit(a, da > 0f ? -1f : 1f);
                }
                if (far < tExit) tExit = far;
                if (tEnter > tExit) return false;
            }
            return tEnter >= 0f && tEnter <= tExit;
        }

        static float PointBoxDistance(Vector3 p, Bounds b)
        {
            Vector3 min = b.min, max = b.max;
            Vector3 q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            return (p - q).magnitude;
        }

        /// <summary>Distance from a segment to a box (0 when they touch). The distance along the
        /// segment is convex, so a ternary search finds its minimum.</summary>
        internal static float SegmentBoxDistance(Vector3 a, Vector3 b, Bounds box)
        {
            if ((b - a).sqrMagnitude < 1e-12f) return PointBoxDistance(a, box);
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 60; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                if (PointBoxDistance(a + (b - a) * m1, box) <= PointBoxDistance(a + (b - a) * m2, box)) hi = m2; else lo = m1;
            }
            return PointBoxDistance(a + (b - a) * ((lo + hi) * 0.5f), box);
        }

        static float Axis(Vector3 v, int a) { return a == 0 ? v.x : a == 1 ? v.y : v.z; }
        static Vector3 Unit(int a, float s) { return new Vector3(a == 0 ? s : 0f, a == 1 ? s : 0f, a == 2 ? s : 0f); }
        internal static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        internal static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

        internal static bool Overlaps(Bounds a, Bounds b, float skin = 0f)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x + skin && bmin.x < amax.x + skin && amin.y < bmax.y + skin && bmin.y < amax.y + skin
                && amin.z < bmax.z + skin && bmin.z < amax.z + skin;
        }

        /// <summary>Contact between two overlapping boxes: the middle of the overlap, with the
        /// normal along the axis of least penetration pointing from other toward self.</summary>
        internal static ContactPoint Contact(Bounds self, Bounds other)
        {
            Vector3 lo = Max(self.min, other.min), hi = Min(self.max, other.max);
            Vector3 depth = hi - lo;
            int axis = 0;
            for (int a = 1; a < 3; a++) if (Axis(depth, a) < Axis(depth, axis)) axis = a;
            Vector3 n = Unit(axis, Axis(self.center, axis) >= Axis(other.center, axis) ? 1f : -1f);
            return new ContactPoint { point = (lo + hi) * 0.5f, normal = n };
        }

        // ---- messages ----

        /// <summary>A pair of colliders, unordered, compared by reference.</summary>
        struct Pair : IEquatable<Pair>
        {
            public readonly Collider A, B;
            public Pair(Collider a, Collider b) { A = a; B = b; }
            public bool Equals(Pair o)
            {
                return (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A));
            }
            public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B); }
        }

        static readonly HashSet<Pair> ignored = new HashSet<Pair>();
        /// <summary>Pairs overlapping at the last step, with whether they were a trigger pair.</summary>
        static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

        /// <summary>Once a frame after FixedUpdate: finds the overlapping pairs of live colliders and
        /// sends OnTriggerEnter/Stay/Exit (when either is a trigger) or OnCollisionEnter (when neither
        /// is) to both objects. Pairs on one object and ignored pairs are skipped. As in the engine,
        /// a pair whose collider is disabled, deactivated or destroyed inside the trigger ends
        /// without OnTriggerExit (and enters anew once it is back).</summary>
        internal static void Step()
        {
            List<Collider> live = LiveColliders();
            Bounds[] bounds = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++) bounds[i] = live[i].bounds;

            Dictionary<Pair, bool> now = new Dictionary<Pair, bool>();
            List<Action> sends = new List<Action>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !Overlaps(bounds[i], bounds[j]) || IsIgnored(a, b)) continue;
                    Pair p = new Pair(a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    now[p] = trigger;
                    bool was;
                    bool had = contacts.TryGetValue(p, out was);
                    if (trigger)
                    {
                        string msg = had && was ? "OnTriggerStay" : "OnTriggerEnter";
                        sends.Add(() => { Send(a, msg, b); Send(b, msg, a); });
                    }
                    else if (!had || was)
                    {
                        Bounds ba = bounds[i], bb = bounds[j];
                        sends.Add(() =>
                        {
                            Send(a, "OnCollisionEnter", new Collision(b, Contact(ba, bb)));
                            Send(b, "OnCollisionEnter", new Collision(a, Contact(bb, ba)));
                        });
                    }
                }
            HashSet<Collider> alive = new HashSet<Collider>(live, ReferenceEqualityComparer.Instance);
            foreach (KeyValuePair<Pair, bool> kv in contacts)
            {
                if (!kv.Value || now.ContainsKey(kv.Key)) continue;
                Collider a = kv.Key.A, b = kv.Key.B;
                if (!alive.Contains(a) || !alive.Contains(b)) continue;
                sends.Insert(0, () => { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); });
            }
            contacts = now;
            foreach (Action s in sends) s();
        }

        /// <summary>Sends to the collider's object, and to its Rigidbody's object when that is another one.
        /// Destroyed or inactive receivers get nothing.</summary>
        static void Send(Collider self, string message, object arg)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            if (go == null || !go.activeInHierarchy) return;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.AttachedRigidbody;
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Forgets contacts and ignored pairs (a clean scene).</summary>
        internal static void ResetState()
        {
            contacts = new Dictionary<Pair, bool>();
            ignored.Clear();
        }
    }
}
