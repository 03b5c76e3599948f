// Stand-in for the Unity engine (host, not rebuilt): the player loop (Host), Time, and the lifecycle/coroutine machinery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 0.02f;
        internal static double scaled, unscaled;
        static float scale = 1f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        /// <summary>
        /// Always the fixed 0.02-second step times timeScale, unlike Unity, where it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => FrameStep * scale;
        /// <summary>
        /// Read-only here and multiplied by timeScale, unlike Unity, where it is a settable
        /// interval that timeScale does not change.
        /// </summary>
        public static float fixedDeltaTime => FrameStep * scale;
        public static float unscaledDeltaTime => FrameStep;
        public static float time => (float)scaled;
        public static double timeAsDouble => scaled;
        /// <summary>
        /// This counts stepped frames times FrameStep, not wall-clock time as in Unity, so it
        /// stands still between calls to Step and ignores timeScale.
        /// </summary>
        public static double realtimeSinceStartupAsDouble => unscaled;
        public static int frameCount { get; internal set; }
        internal static void Advance() { scaled += deltaTime; unscaled += FrameStep; frameCount++; }
        internal static void Reset() { scaled = unscaled = 0; scale = 1f; frameCount = 0; }
    }

    /// <summary>The host's side of the engine: drives frames and looks into the scene.</summary>
    public static partial class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> assets = new List<Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Animator> animators = new List<Animator>();

        /// <summary>While true, new GameObjects are prefab assets: outside the scene, no lifecycle calls.</summary>
        public static bool BuildingAssets { get; set; }
        /// <summary>Exceptions thrown by game callbacks and caught (when RethrowExceptions is false).</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();
        public static bool RethrowExceptions { get; set; }

        /// <summary>One frame: Starts, FixedUpdate, physics, Update, coroutines, animators, LateUpdate, end of frame, destroys; then time advances.</summary>
        public static void Step()
        {
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame, unlike Unity, which
            // runs them as many times as whole fixed intervals have passed, possibly none.
            Phase("FixedUpdate");
            Physics2D.Simulate(Time.fixedDeltaTime);
            StepCoroutines(1);
            Phase("Update");
            StepCoroutines(0);
            animators.RemoveAll(a => a.isDestroyed);
            foreach (var a in animators.ToArray())
                a.Animate();
            Phase("LateUpdate");
            StepCoroutines(2);
            RunDestroys();
            behaviours.RemoveAll(b => b.isDestroyed);
            coroutines.RemoveAll(c => c.done);
            Time.Advance();
        }
        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static void RunSeconds(float seconds) => Run((int)Math.Ceiling(seconds / Time.FrameStep - 1e-4));

        /// <summary>Empties the scene and assets without callbacks and starts time, Random, caches and PlayerPrefs afresh.</summary>
        public static void Reset()
        {
            foreach (var go in AllSceneObjects().ToList()) MarkDestroyed(go);
            foreach (var a in assets.ToList()) if (a is GameObject g) MarkDestroyed(g); else a.isDestroyed = true;
            roots.Clear(); assets.Clear(); behaviours.Clear(); pendingStarts.Clear(); pendingDestroys.Clear(); coroutines.Clear(); animators.Clear();
            Exceptions.Clear();
            BuildingAssets = false;
            Time.Reset();
            Random.InitState(Random.DefaultSeed);
            Resources.Reset();
            PlayerPrefs.Reload();
            Input.Reset();
            Application.Reset();
            Physics2D.ResetState();
            ResetPointer();
        }

        /// <summary>Calls method on every MonoBehaviour of go that has it (as SendMessage; go may be inactive).</summary>
        public static void Send(GameObject go, string method, params object[] args)
        {
            // A message with no matching method on any MonoBehaviour is passed over silently,
            // unlike Unity's SendMessage, whose default option logs an error when nothing receives
            // it.
            if (go == null) return;
            args = args ?? new object[] { null };
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.isDestroyed) continue;
                var m = FindMethod(c.GetType(), method, args.Length) ?? (args.Length > 0 ? FindMethod(c.GetType(), method, 0) : null);
                if (m != null) Call(m, c, m.GetParameters().Length == 0 ? null : args);
            }
        }

        /// <summary>A scene object (active or not) by "A/B/C" path or plain name; null if none.</summary>
        public static GameObject Find(string nameOrPath)
        {
            var parts = nameOrPath.Split(new[] { '/' }, 2);
            foreach (var go in AllSceneObjects())
            {
                if (go.name != parts[0]) continue;
                if (parts.Length == 1) return go;
                var t = go.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }
        /// <summary>Components of type T on all scene objects, active or not.</summary>
        public static List<T> FindAll<T>() => AllSceneObjects().SelectMany(g => g.components.OfType<T>()).ToList();

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var stack = new Stack<Transform>();
            foreach (var r in roots.ToArray().Reverse()) stack.Push(r.transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (t.isDestroyed || t.go.isDestroyed) continue;
                yield return t.go;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        // ---- lifecycle ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name, argc), out var m)) return m;
                for (var k = type; m == null && k != null && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject) && k != typeof(Object); k = k.BaseType)
                    m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                return methods[(type, name, argc)] = m;
            }
        }
        internal static object CallMessage(object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            return m == null ? null : Call(m, target, null);
        }
        static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) when (!RethrowExceptions) { Report(e); return null; }
        }
        /// <summary>Runs a host-made call into game code under the RethrowExceptions rule.</summary>
        internal static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e) when (!RethrowExceptions) { Report(e); }
        }
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Refresh(GameObject go)
        {
            if (go.isAsset || go.isDestroyed) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) mb.Sync();
            foreach (var ch in go.transform.children.ToArray()) Refresh(ch.go);
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                var list = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (var b in list)
                {
                    if (b.isDestroyed || !b.live || b.started) continue;
                    b.started = true;
                    if (CallMessage(b, "Start") is IEnumerator e && b.live) b.StartCoroutine(e);
                }
            }
        }
        static void Phase(string name)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.isDestroyed && b.live && b.started) CallMessage(b, name);
        }
        static void RunDestroys()
        {
            var due = pendingDestroys.Where(p => p.due <= Time.timeAsDouble + 1e-6).ToList();
            pendingDestroys.RemoveAll(p => p.due <= Time.timeAsDouble + 1e-6);
            foreach (var p in due) DestroyNow(p.obj, false);
        }

        internal static void DestroyNow(Object obj, bool immediate)
        {
            if (obj is null || obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                void Walk(GameObject g) { all.Add(g); foreach (var c in g.transform.children.ToArray()) Walk(c.go); }
                Walk(go);
                var mbs = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (var mb in mbs) if (mb.live) { mb.live = false; CallMessage(mb, "OnDisable"); }
                foreach (var mb in mbs) if (mb.awoken && !mb.isDestroyed) CallMessage(mb, "OnDestroy");
                if (go.isDestroyed) return;
                var t = go.transform;
                if (t.parentTransform != null) t.parentTransform.children.Remove(t); else roots.Remove(go);
                assets.Remove(go);
                foreach (var g in all) MarkDestroyed(g);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; CallMessage(mb, "OnDisable"); }
                    if (mb.awoken) CallMessage(mb, "OnDestroy");
                    StopCoroutines(mb, null);
                }
                c.go?.components.Remove(c);
                c.isDestroyed = true;
            }
            else
            {
                if (obj is ScriptableObject) CallMessage(obj, "OnDestroy");
                assets.Remove(obj);
                obj.isDestroyed = true;
            }
        }
        static void MarkDestroyed(GameObject g)
        {
            g.isDestroyed = true;
            foreach (var c in g.components)
            {
                c.isDestroyed = true;
                if (c is MonoBehaviour mb) { mb.live = false; StopCoroutines(mb, null); }
            }
            foreach (var ch in g.transform.children) if (!ch.go.isDestroyed) MarkDestroyed(ch.go);
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopRoutine(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            if (c.ownsChild && c.child != null) StopRoutine(c.child);
        }
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner && (routine == null || c.routine == routine)) StopRoutine(c);
        }
        static void Advance(Coroutine c)
        {
            if (c.done) return;
            c.child = null; c.ownsChild = false; c.phase = 0; c.until = 0;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) when (!RethrowExceptions) { Finish(c); Report(e); return; }
            if (!more || c.done) { Finish(c); return; }
            c.frame = Time.frameCount;
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.until = Time.timeAsDouble + w.seconds; break;
                case WaitForFixedUpdate _: c.phase = 1; break;
                case WaitForEndOfFrame _: c.phase = 2; break;
                case Coroutine co: c.child = co; if (!co.done) co.waiter = c; break;
                case IEnumerator e:
                    var n = new Coroutine { owner = c.owner, routine = e };
                    coroutines.Add(n);
                    Advance(n);
                    c.child = n; c.ownsChild = true;
                    if (!n.done) n.waiter = c;
                    break;
            }
        }
        static void Finish(Coroutine c)
        {
            c.done = true;
            var w = c.waiter;
            if (w != null && !w.done && w.child == c) Advance(w);
        }
        static void StepCoroutines(int phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy) { StopRoutine(c); continue; }
                if (c.phase != phase) continue;
                if (c.child != null) { if (c.child.done && Time.frameCount > c.frame) Advance(c); continue; }
                if (phase != 2 && Time.frameCount <= c.frame) continue;
                if (Time.timeAsDouble < c.until - 1e-6) continue;
                Advance(c);
            }
        }
    }
}
