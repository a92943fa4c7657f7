// Stand-in for the Unity engine's player loop: the frame loop that the example and the tests drive
// (the engine's part), with Time, lifecycle messages, coroutines, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        /// <summary>Every live GameObject, active or not.</summary>
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        /// <summary>Exceptions that game code threw inside a message or coroutine (the engine logs and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Length of one frame in seconds of real time.</summary>
        public static float FrameTime = 1f / 60f;
        internal static bool InFrame;
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame.</summary>
        public static void Step() => Step(FrameTime);
        public static void Step(float dt)
        {
            InFrame = true;
            try
            {
                Input.BeginFrame();
                Time.unscaledDeltaTime = dt; Time.unscaledTime += dt;
                // Unlike Unity, deltaTime has no maximum-delta-time cap here, so a long Step(dt)
                // passes the whole scaled dt to game code.
                Time.deltaTime = dt * Time.timeScale; Time.time += Time.deltaTime;
                Time.frameCount++;
                AwakePending();
                foreach (var mb in Behaviours()) if (mb.awoken && !mb.started && mb.isActiveAndEnabled) { mb.started = true; CallMessage(mb, "Start", null); }
                // FixedUpdate and Physics.Step run exactly once per frame with that frame's
                // deltaTime here, while Unity runs them zero or more times per frame on a fixed
                // timestep.
                if (Time.timeScale > 0) CallAll("FixedUpdate");
                if (Time.timeScale > 0) Physics.Step();
                CallAll("Update");
                foreach (var mb in Behaviours()) RunCoroutines(mb);
                UnityEngine.AI.NavMeshAgent.StepAll(Time.deltaTime);
                CallAll("LateUpdate");
                foreach (var (obj, time) in destroyQueue.ToArray())
                    if (time <= Time.time) { destroyQueue.Remove((obj, time)); DestroyNow(obj); }
                SceneManagement.SceneManager.LoadPending();
            }
            finally { InFrame = false; }
        }

        /// <summary>Runs frames for the given seconds of real (unscaled) time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Empties the scene and resets time and input: a clean start for a test.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToArray()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            Objects.Clear(); pendingAwake.Clear(); destroyQueue.Clear(); Errors.Clear();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0; Time.timeScale = 1; Time.frameCount = 0;
            Input.ResetAll();
            SceneManagement.SceneManager.ResetTo("Menu");
            Physics.ResetState();
            Application.ResetState();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in Objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }

        static void CallAll(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, message, null);
        }

        static void RunCoroutines(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            foreach (var co in mb.coroutines.ToArray())
                if (!co.done && Ready(co)) Advance(co);
            mb.coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co)
        {
            if (co.yieldFrame >= Time.frameCount) return false;
            switch (co.current)
            {
                case WaitForSeconds w: return Time.time >= co.yieldTime + w.seconds;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        internal static void Advance(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!moved) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.current = top.Current; co.yieldTime = Time.time; co.yieldFrame = Time.frameCount;
                return;
            }
            co.done = true;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, object arg) => CallMessage(mb, name, arg, out _);
        internal static bool CallMessage(MonoBehaviour mb, string name, object arg, out object result)
        {
            result = null;
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && (name == "Start" || name.StartsWith("On")))
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { LogException(e); }
            return true;
        }

        static void LogException(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        // ----- lifecycle -----

        internal static void Added(Component c)
        {
            // Outside a frame, Awake and OnEnable wait for the next Step's AwakePending here,
            // whereas Unity calls them inside AddComponent or Instantiate for an active object.
            if (InFrame && c.gameObject.activeInHierarchy) Awake(c);
            else pendingAwake.Add(c);
        }

        static void AwakePending()
        {
            foreach (var c in pendingAwake.ToArray())
            {
                if (c.destroyed || c.awoken) { pendingAwake.Remove(c); continue; }
                if (c.gameObject.activeInHierarchy) Awake(c);
            }
        }

        static void Awake(Component c)
        {
            pendingAwake.Remove(c);
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour mb) CallMessage(mb, "Awake", null);
            if (!c.destroyed && c.gameObject.activeInHierarchy) Enable(c);
        }

        static void Enable(Component c)
        {
            if (c is Behaviour b && !b.enabled) return;
            if (c.enabledNotified) return;
            c.enabledNotified = true;
            if (c is MonoBehaviour mb) CallMessage(mb, "OnEnable", null);
            c.OnActiveChanged();
        }

        static void Disable(Component c)
        {
            if (!c.enabledNotified) return;
            c.enabledNotified = false;
            if (c is MonoBehaviour mb) CallMessage(mb, "OnDisable", null);
            c.OnActiveChanged();
        }

        internal static void Notify(Behaviour b)
        {
            if (!b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Enable(b); else Disable(b);
        }

        internal static List<(GameObject, bool)> ActiveStates(GameObject root)
        {
            var list = new List<(GameObject, bool)>();
            void Walk(Transform t) { list.Add((t.gameObject, t.gameObject.activeInHierarchy)); foreach (var ch in t.children) Walk(ch); }
            Walk(root.transform);
            return list;
        }

        internal static void ActiveChanged(List<(GameObject, bool)> before)
        {
            foreach (var (go, was) in before)
            {
                bool now = go.activeInHierarchy;
                if (now == was || go.destroyed) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (now)
                    {
                        if (!c.awoken) { if (InFrame) Awake(c); else if (!pendingAwake.Contains(c)) pendingAwake.Add(c); }
                        else Enable(c);
                    }
                    else
                    {
                        Disable(c);
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    }
                }
            }
        }

        // ----- destroy -----

        internal static void ScheduleDestroy(Object obj, float time)
        {
            if (!destroyQueue.Any(d => ReferenceEquals(d.obj, obj) && d.time <= time)) destroyQueue.Add((obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                Objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            bool wasActive = c.gameObject.activeInHierarchy;
            Disable(c);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (c.awoken) CallMessage(mb, "OnDestroy", null);
            }
            c.destroyed = true;
            if (wasActive && c.enabledNotified) c.OnActiveChanged();
        }

        /// <summary>The scene change at the frame's end: every object but the DontDestroyOnLoad ones goes.</summary>
        internal static void UnloadScene()
        {
            foreach (var go in Objects.ToArray())
                if (go.transform.parent == null && !go.persistent) DestroyNow(go);
            destroyQueue.RemoveAll(d => d.obj.destroyed);
        }

        // ----- instantiate -----

        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool worldStays)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var made = new List<Component>();
            GameObject CloneGo(GameObject src, Transform newParent)
            {
                var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
                map[src] = g;
                foreach (var c in src.components)
                {
                    if (c.destroyed) continue;
                    var nc = (Component)c.ShallowClone();
                    nc.gameObject = g; nc.awoken = nc.started = nc.enabledNotified = false;
                    if (nc is MonoBehaviour mb) mb.ResetRuntime();
                    if (nc is Transform t)
                    {
                        t.ResetHierarchy(); g.SetTransform(t);
                        if (newParent != null) { typeof(Transform).GetField("parentT", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(t, newParent); newParent.children.Add(t); }
                    }
                    g.components.Add(nc); map[c] = nc; made.Add(nc);
                }
                Objects.Add(g);
                foreach (var ch in src.transform.children.ToArray()) CloneGo(ch.gameObject, g.transform);
                return g;
            }
            var root = CloneGo(srcGo, null);
            root.name = srcGo.name + "(Clone)";
            var rt = root.transform;
            if (parent != null) rt.SetParent(parent, false);
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            else if (parent == null || worldStays)
            {
                rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation;
                if (parent == null) rt.localScale = srcGo.transform.lossyScale;
            }
            foreach (var c in made) if (!(c is Transform)) Remap(c, map);
            foreach (var c in made) c.OnCloned((Component)map.First(kv => ReferenceEquals(kv.Value, c)).Key);
            foreach (var c in made) Added(c);
            return map[original];
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Every instance field is remapped here, private and non-serialized ones too, while
            // Unity's Instantiate copies and remaps only serialized fields.
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); }
                    else if (v is Array arr && t.Assembly != typeof(Engine).Assembly)
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var n)) copy.SetValue(n, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && t.Assembly != typeof(Engine).Assembly)
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var n) ? n : e);
                        f.SetValue(c, copy);
                    }
                }
        }
    }
}
