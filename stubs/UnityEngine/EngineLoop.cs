// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The player's frame loop. The host (Player, tests) calls RunFrames; Reset gives a clean engine.
    public static partial class EngineLoop
    {
        /// <summary>
        /// Every frame lasts exactly this long, whatever real time passes, whereas Unity measures
        /// each frame's duration.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        internal static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour> s_Invokers = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Action> s_EndOfFrame = new List<Action>();
        // Exceptions thrown by game callbacks (logged, as the engine does, and kept here for tests).
        public static readonly List<Exception> Exceptions = new List<Exception>();
        // When true, an exception in a game callback is rethrown instead of only logged.
        public static bool ThrowExceptions;
        public static event Action FrameStarted;
        public static event Action FrameEnded;
        internal static bool s_InEndOfFrame;
        internal static bool s_InFrame;
        static float s_FixedAccumulator;

        // Sends a message (e.g. OnApplicationPause) to every active behaviour, as the player does on app events.
        public static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.m_Running) CallMessage(mb, message, arg);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        // Runs frames until the condition holds or maxFrames ran; true if it held.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
            return condition();
        }

        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / FrameTime)); }

        static void Frame()
        {
            s_InFrame = true;
            try { FrameBody(); }
            finally { s_InFrame = false; }
        }

        static void FrameBody()
        {
            // Time moves by the fixed step however long the frame body takes, so the same calls
            // give the same times on every run.
            Time.Advance(FrameTime);
            FrameStarted?.Invoke();
            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.m_Running && mb.m_Started) CallMessage(mb, "FixedUpdate");
            }
            foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.m_Running && mb.m_Started) CallMessage(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            Tick();
            RunStarts();
            foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.m_Running && mb.m_Started) CallMessage(mb, "LateUpdate");
            SceneManager.ProcessPending();
            s_InEndOfFrame = true;
            try
            {
                RunCoroutines(true);
                foreach (Action a in s_EndOfFrame.ToArray()) Guard(a);
                s_EndOfFrame.Clear();
            }
            finally { s_InEndOfFrame = false; }
            ProcessDestroyQueue();
            FrameEnded?.Invoke();
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components) if (c is MonoBehaviour mb && mb.m_Running) list.Add(mb);
            }
            return list;
        }

        static void Tick()
        {
            float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is IEngineTick t && !c.m_Destroyed && (!(c is Behaviour b) || b.enabled)) { IEngineTick k = t; Guard(() => k.Tick(dt, udt)); }
            }
        }

        static void RunStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                var batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.m_Started || !b.m_Running || b.m_Destroyed) continue;
                    b.m_Started = true;
                    object r = CallMethod(b, "Start", null, out _);
                    if (r is IEnumerator e && b is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
                }
            }
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in s_Invokers.ToArray())
            {
                if (!mb) { s_Invokers.Remove(mb); continue; }
                foreach (Invocation inv in mb.m_Invokes.ToArray())
                {
                    if (Time.time + 1e-5f < inv.at || !mb.m_Invokes.Contains(inv)) continue;
                    if (inv.repeat > 0) inv.at += inv.repeat; else mb.m_Invokes.Remove(inv);
                    if (mb.gameObject.activeInHierarchy) CallMessage(mb, inv.method);
                }
                if (mb.m_Invokes.Count == 0) s_Invokers.Remove(mb);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) { s_Coroutines.Remove(co); continue; }
                if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { co.Stop(); continue; }
                if (co.m_SteppedFrame == Time.frameCount && co.m_SteppedAtEnd == endOfFrame) continue;
                if (co.Ready(endOfFrame)) co.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal class Invocation { public string method; public float at; public float repeat; }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj.m_DestroyQueued && delay <= 0f) { s_DestroyQueue.RemoveAll(kv => ReferenceEquals(kv.Key, obj)); }
            obj.m_DestroyQueued = true;
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            foreach (var kv in s_DestroyQueue.ToArray())
            {
                if (kv.Value > Time.time + 1e-5f) continue;
                s_DestroyQueue.Remove(kv);
                if (!kv.Key.m_Destroyed) Guard(kv.Key.DestroyNow);
            }
        }

        // Destroys all objects not kept by DontDestroyOnLoad (scene change).
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in GameObject.Roots())
                if (!go.m_DontDestroy) Guard(go.DestroyNow);
        }

        // Destroys every object and resets time, scene, input and pending work: a clean engine for a test.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.Roots()) { try { go.DestroyNow(); } catch (Exception e) { Console.WriteLine(e); } }
            foreach (GameObject go in GameObject.s_All.ToArray()) { go.m_Destroyed = true; }
            GameObject.s_All.Clear();
            foreach (ScriptableObject so in ScriptableObject.s_Live.ToArray()) so.m_Destroyed = true;
            ScriptableObject.s_Live.Clear();
            s_PendingStart.Clear(); s_Coroutines.Clear(); s_Invokers.Clear(); s_DestroyQueue.Clear(); s_EndOfFrame.Clear();
            Exceptions.Clear();
            s_FixedAccumulator = 0f;
            Time.ResetTime();
            SceneManager.ResetScenes();
            Input.ResetInput();
            Application.ResetApp();
            Resources.ClearCache();
            PlayerPrefs.Reset();
            lock (Debug.Messages) Debug.Messages.Clear();
            EventSystems.EventSystem.PointerOverGameObject = false;
            EventSystems.EventSystem.current = null;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            Exceptions.Add(e);
            Debug.LogException(e);
            if (ThrowExceptions) throw e;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> s_MethodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_MethodCache.TryGetValue(key, out MethodInfo mi)) return mi;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int pc = m.GetParameters().Length;
                    if (pc == argc || (argc == 1 && pc == 0)) { mi = m; break; }
                }
                if (mi != null) break;
            }
            if (mi == null && argc == 0)
            {
                // A message sent with no value still reaches a method with one optional parameter.
                for (Type t = type; t != null && mi == null && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == 1 && m.GetParameters()[0].IsOptional) { mi = m; break; }
            }
            s_MethodCache[key] = mi;
            return mi;
        }

        internal static object CallMethod(object target, string name, object arg, out bool found)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null && arg == null) m = FindMethod(target.GetType(), name, 1);
            found = m != null;
            if (m == null) return null;
            object[] args;
            var ps = m.GetParameters();
            if (ps.Length == 0) args = null;
            else args = new[] { arg ?? (ps[0].IsOptional ? ps[0].DefaultValue : null) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e); return null; }
        }

        internal static bool CallMessage(object target, string name, object arg = null)
        {
            object r = CallMethod(target, name, arg, out bool found);
            if (r is IEnumerator e && target is MonoBehaviour mb && name != "Start" && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            return found;
        }
    }

    public partial class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; m_Until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup + 1e-5f < m_Until; } }
        public override void Reset() { m_Until = Time.realtimeSinceStartup + waitTime; }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_SteppedFrame = -1;
        internal bool m_SteppedAtEnd;
        readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        object m_Wait;
        float m_WaitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner; m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Stack.Clear();
            m_Owner.m_Coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            object w = m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time + 1e-5f >= m_WaitUntil;
            if (w is Coroutine c) return c.m_Done;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        internal void Step()
        {
            m_Wait = null;
            m_SteppedFrame = Time.frameCount; m_SteppedAtEnd = EngineLoop.s_InEndOfFrame;
            while (!m_Done && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); Stop(); return; }
                if (m_Done) return;
                if (!more) { m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is CustomYieldInstruction cy)
                {
                    if (!cy.keepWaiting) continue;
                    m_Wait = cy; return;
                }
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) { m_Wait = ws; m_WaitUntil = Time.time + ws.m_Seconds; return; }
                if (y is Coroutine c) { if (c.m_Done) continue; m_Wait = c; c.m_Waiters.Add(this); return; }
                if (y is AsyncOperation op) { if (op.isDone) continue; m_Wait = op; return; }
                m_Wait = y is WaitForEndOfFrame ? y : null;
                return;
            }
            if (m_Stack.Count == 0 && !m_Done)
            {
                Stop();
                // A coroutine that waits on this one goes on at once, as in the engine.
                foreach (Coroutine w in m_Waiters.ToArray()) if (!w.m_Done && w.m_Wait == this && w.m_Owner && w.m_Owner.gameObject.activeInHierarchy) w.Step();
                m_Waiters.Clear();
            }
        }
    }

    public static partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = EngineLoop.FrameTime;
        public static float unscaledDeltaTime { get; private set; } = EngineLoop.FrameTime;
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        static float s_TimeScale = 1f;
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); s_TimeScale = value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // realtimeSinceStartup also moves by the frame step, not by the wall clock as in
            // Unity, so WaitForSecondsRealtime counts simulated frames.
            realtimeSinceStartup += dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
        }
        internal static void ResetTime()
        {
            time = 0; deltaTime = EngineLoop.FrameTime; unscaledDeltaTime = EngineLoop.FrameTime; unscaledTime = 0; realtimeSinceStartup = 0; frameCount = 0;
            s_TimeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
