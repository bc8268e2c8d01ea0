// Stand-in for the Unity engine's player loop (Unity engine): the host drives it with Engine.Frame(dt).
// Also Time, Coroutine and the yield instructions, which the loop runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Engine.Frame advances Time by dt and starts scripts that are awake. It then runs as many
    /// FixedUpdate and physics steps as the accumulated time allows, followed by Update,
    /// coroutines, animators, LateUpdate and camera renders. After that come end-of-frame
    /// coroutines, queued destroys and any queued scene load. Messages reach scripts by reflection
    /// through Send, and Coroutine.Ready decides in which phase each yielded value lets its
    /// coroutine continue.
    /// </summary>
    public static class Engine
    {
        internal enum Phase { Fixed, Update, EndOfFrame }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static Phase phase = Phase.Update;
        internal static int fixedSteps;
        internal static int pendingScene = -1;
        static float fixedAccum;

        public static Action<int> sceneLoader;
        public static bool quitRequested;
        // Exceptions thrown by game code called from the loop; like Unity, they are logged and the loop goes on.
        public static readonly List<Exception> errors = new List<Exception>();

        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); pendingDestroy.Clear(); coroutines.Clear();
            Physics.contacts.Clear();
            pendingScene = -1;
            fixedAccum = 0;
        }

        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.time += dt;
            // realtimeSinceStartup only grows by the dt passed in, where Unity reads a wall clock,
            // so WaitForSecondsRealtime counts simulated time.
            Time.realtimeSinceStartup += dt;
            phase = Phase.Update;
            RunStarts();

            fixedAccum += dt;
            while (fixedAccum >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccum -= Time.fixedDeltaTime;
                fixedSteps++;
                phase = Phase.Fixed;
                Time.deltaTime = Time.fixedDeltaTime;
                RunScripts("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunCoroutines();
            }

            phase = Phase.Update;
            Time.deltaTime = dt;
            RunStarts();
            RunScripts("Update");
            RunCoroutines();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Animator>() is Animator anim && anim.enabled) anim.Advance(dt);
            RunScripts("LateUpdate");
            Graphics.blits.Clear();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled) cam.Render();

            phase = Phase.EndOfFrame;
            RunCoroutines();
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            phase = Phase.Update;
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                sceneLoader?.Invoke(s);
            }
        }

        public static void SendToAll(string message, object arg = null)
        {
            foreach (var b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message, arg);
        }

        static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.started && b.awoken && b.enabledField && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static void RunScripts(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.enabledField && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner.destroyed) co.done = true;
                if (!co.done && co.Ready()) co.Step();
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                go.Collect(tree);
                foreach (var g in tree) if (g.activeInHierarchy) g.GoToSleep();
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                go.transform.parentField?.children.Remove(go.transform);
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                    foreach (var c in g.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); behaviours.Remove(mb); }
                    }
                }
            }
            else if (obj is Transform) Debug.LogWarning("Destroying the transform component is not allowed.");
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.enabledField && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                    mb.StopAllCoroutines();
                    behaviours.Remove(mb);
                }
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // Script messages (Awake, Update, OnTriggerEnter, ...) are found by name, public or not, as Unity does.
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out var m)) return m;
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethod) continue;
                    int n = mi.GetParameters().Length;
                    if (n == (withArg ? 1 : 0)) { best = mi; break; }
                    if (n <= 1 && best == null) best = mi;
                }
            return methods[(type, name, withArg)] = best;
        }

        internal static void Send(MonoBehaviour target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name, arg != null);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                // a message from Java (UnitySendMessage) or the host always comes as text to a method that takes text
                if (ps.Length == 1 && ps[0].ParameterType == typeof(string) && arg != null) arg = Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture);
                object r = m.Invoke(target, ps.Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e) target.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Error(e.InnerException); }
        }

        internal static void Error(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
        public static float realtimeSinceStartup;
        public static int frameCount;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal readonly float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // A running coroutine: a stack of nested enumerators and what the top one last yielded.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        int frame, fixedStep;
        Engine.Phase phase;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            bool nextFrame = frame < Time.frameCount;
            switch (waiting)
            {
                case WaitForFixedUpdate: return Engine.phase == Engine.Phase.Fixed && fixedStep < Engine.fixedSteps;
                case WaitForEndOfFrame: return Engine.phase == Engine.Phase.EndOfFrame && (nextFrame || phase != Engine.Phase.EndOfFrame);
                case WaitForSeconds w: return Engine.phase == Engine.Phase.Update && nextFrame && Time.time >= until;
                case WaitForSecondsRealtime: return Engine.phase == Engine.Phase.Update && nextFrame && Time.realtimeSinceStartup >= until;
                case Coroutine c: return Engine.phase == Engine.Phase.Update && (c.done || c.owner.destroyed);
                default: return Engine.phase == Engine.Phase.Update && nextFrame;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Error(e); done = true; return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                if (top.Current is IEnumerator inner) { stack.Push(inner); continue; }
                waiting = top.Current;
                frame = Time.frameCount;
                fixedStep = Engine.fixedSteps;
                phase = Engine.phase;
                if (waiting is WaitForSeconds w) until = Time.time + w.seconds;
                if (waiting is WaitForSecondsRealtime r) until = Time.realtimeSinceStartup + r.seconds;
                return;
            }
        }
    }
}
