// Stand-in for what the Unity player does as the host: the frame loop, invokes, coroutines and simulated time.
// Used only by the example and the tests; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool quit;
        public static float frameTime = 0.02f;
        static float fixedAccum;

        public static bool QuitRequested => quit;

        // One frame: Start, FixedUpdate (with physics), Update, invokes and coroutines, LateUpdate, end of frame.
        public static void Frame()
        {
            // Each frame lasts exactly frameTime (0.02 s unless changed), never the measured frame
            // length as in Unity, so deltaTime is frameTime times timeScale.
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.unscaledTime += frameTime;
            // realtimeSinceStartup moves by the simulated frameTime, not by the wall clock as in
            // Unity, so WaitForSecondsRealtime waits in simulated time.
            Time.realtimeSinceStartup += frameTime;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            foreach (var b in Live().Where(b => !b.started).ToList())
                if (b.live && !b.started) { b.started = true; b.Message("Start"); }
            fixedAccum += Time.deltaTime;
            while (fixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccum -= Time.fixedDeltaTime;
                foreach (var b in Live().ToList()) if (b.live) b.Message("FixedUpdate");
                foreach (var r in Object.FindObjectsOfType<Rigidbody>()) r.Step(Time.fixedDeltaTime);
            }
            foreach (var b in Live().ToList()) if (b.live && b.started) b.Message("Update");
            RunInvokes();
            Resume(false);
            foreach (var b in Live().ToList()) if (b.live && b.started) b.Message("LateUpdate");
            Resume(true);
            Input.EndFrame();
            SceneManager.Advance();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !quit; t += frameTime) Frame();
        }

        static IEnumerable<Behaviour> Live()
        {
            return GameObject.all.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>())
                .Where(b => b.live && b is MonoBehaviour);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat >= 0) i.due += Math.Max(i.repeat, 1e-4f); else invokes.Remove(i);
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (!i.owner.gameObject.activeInHierarchy && i.repeat >= 0) continue;
                i.owner.Message(i.method);
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                // Only a destroyed owner ends a coroutine here; Unity also stops the coroutines of
                // a MonoBehaviour whose GameObject is deactivated.
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                if (c.Ready(endOfFrame)) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Clears the scene, time, invokes, coroutines and input, for a new test or run.
        public static void Reset()
        {
            foreach (var g in GameObject.all.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            GameObject.all.Clear();
            invokes.Clear();
            coroutines.Clear();
            quit = false;
            fixedAccum = 0;
            frameTime = 0.02f;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
        }

        // What the physics engine would report to the scripts of both objects.
        // Nothing when the collider of either object is switched off.
        public static void Trigger(Component a, Component b, bool enter = true)
        {
            if (Off(a) || Off(b)) return;
            Send(a.gameObject, enter ? "OnTriggerEnter" : "OnTriggerExit", b.GetComponent<Collider>());
            Send(b.gameObject, enter ? "OnTriggerEnter" : "OnTriggerExit", a.GetComponent<Collider>());
        }
        public static void Collide(Component a, Component b, bool enter = true, Vector3 relativeVelocity = default)
        {
            if (Off(a) || Off(b)) return;
            Send(a.gameObject, enter ? "OnCollisionEnter" : "OnCollisionExit", new Collision(b.gameObject, relativeVelocity));
            Send(b.gameObject, enter ? "OnCollisionEnter" : "OnCollisionExit", new Collision(a.gameObject, relativeVelocity));
        }
        static bool Off(Component c) { var col = c.GetComponent<Collider>(); return col != null && !col.enabled; }
        public static void Send(GameObject target, string message, params object[] args)
        {
            foreach (var m in target.components.OfType<MonoBehaviour>().ToList())
                if (m.live || message.StartsWith("OnBecame") || (Physical(message) && m.awoken && target.activeInHierarchy)) m.Message(message, args);
        }
        // As in Unity, trigger and collision messages reach disabled scripts too.
        static bool Physical(string message) { return message.StartsWith("OnTrigger") || message.StartsWith("OnCollision"); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
            fixedDeltaTime = 0.02f; timeScale = 1f;
        }
    }

    public class YieldInstruction { }
    public class CustomYieldInstruction : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waiting;
        float until;

        internal bool Ready(bool endOfFrame)
        {
            switch (waiting)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= until - 1e-5f;
                case WaitForSecondsRealtime _: return !endOfFrame && Time.realtimeSinceStartup >= until - 1e-5f;
                case Coroutine c: return !endOfFrame && c.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame;
            }
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator e = stack.Peek();
                if (!e.MoveNext()) { stack.Pop(); continue; }
                waiting = e.Current;
                if (waiting is IEnumerator nested) { stack.Push(nested); continue; }
                if (waiting is WaitForSeconds w) until = Time.time + w.seconds;
                if (waiting is WaitForSecondsRealtime r) until = Time.realtimeSinceStartup + r.seconds;
                // A yielded WWW never waits, because the stub's request already finished in its
                // constructor; in Unity the coroutine resumes only after the download completes.
                if (waiting is WWW) continue;
                return;
            }
            done = true;
        }
    }
}
