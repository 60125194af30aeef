// Stand-in for UnityEngine's player loop: MonoBehaviour messages and coroutines, Time, yield instructions; Engine steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's frame loop. Step runs one frame of FrameTime seconds: Start for new behaviours,
    /// Update, then coroutines, then tweens. Pending web requests finish before a frame begins.
    /// </summary>
    public static class Engine
    {
        public static float FrameTime = 1f / 30f;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static event Action FrameEnded;

        public static void Step()
        {
            AsyncOperation.WaitPending();
            Time.deltaTime = FrameTime;
            Time.time += Time.deltaTime;
            MonoBehaviour[] live = behaviours.ToArray();
            foreach (MonoBehaviour behaviour in live)
            {
                if (Live(behaviour))
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Send("Start");
                    }
                    behaviour.Send("Update");
                }
            }
            foreach (MonoBehaviour behaviour in live)
                new List<Coroutine>(behaviour.routines).ForEach(behaviour.Advance);
            FrameEnded?.Invoke();
        }

        /// <summary>Steps frames until the given seconds have passed.</summary>
        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001f); frames > 0; frames--)
                Step();
        }

        /// <summary>Sends OnApplicationQuit to every behaviour, as quitting the player does.</summary>
        public static void Quit() => Broadcast("OnApplicationQuit", false);

        /// <summary>Clears Gizmos.drawn and sends OnDrawGizmos to active behaviours.</summary>
        public static void DrawGizmos()
        {
            Gizmos.drawn.Clear();
            Broadcast("OnDrawGizmos", true);
        }

        static void Broadcast(string message, bool activeOnly)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!activeOnly || Live(behaviour))
                    behaviour.Send(message);
            }
        }

        static bool Live(MonoBehaviour behaviour) => behaviour && behaviour.gameObject.activeInHierarchy;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>The stand-in has no time scale, so real time keeps pace with time.</summary>
        public static float realtimeSinceStartup => time;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Runs as a nested iterator that yields a frame while keepWaiting.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public sealed class Coroutine
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator routine;
        internal readonly string method;
        object wait;
        float until;
        internal bool done;
        internal bool stopped;

        internal Coroutine(IEnumerator routine, string method)
        {
            this.routine = routine;
            this.method = method;
            stack.Push(routine);
        }

        /// <summary>Resumes unless still waiting; a nested IEnumerator runs at once, inside this one.</summary>
        internal void Step()
        {
            Coroutine inner = wait as Coroutine;
            AsyncOperation operation = wait as AsyncOperation;
            if (stopped || done || inner != null && !inner.done || operation != null && !operation.isDone || wait is WaitForSeconds && Time.time < until)
                return;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                wait = top.Current;
                if (wait is IEnumerator)
                {
                    stack.Push((IEnumerator)wait);
                    continue;
                }
                if (wait is WaitForSeconds)
                    until = Time.time + ((WaitForSeconds)wait).seconds;
                return;
            }
            done = true;
        }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        bool awake;
        internal bool started;

        /// <summary>Runs the routine up to its first yield now; null when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);

        public Coroutine StartCoroutine(string methodName) => Run((IEnumerator)Method(GetType(), methodName).Invoke(this, null), methodName);

        /// <summary>As in Unity, stops only coroutines started with StartCoroutine(string).</summary>
        public void StopCoroutine(string methodName) => Stop(c => c.method == methodName);

        public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);

        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);

        public void StopAllCoroutines() => Stop(c => true);

        void Stop(Predicate<Coroutine> match)
        {
            routines.FindAll(match).ForEach(c => c.stopped = true);
            routines.RemoveAll(match);
        }

        Coroutine Run(IEnumerator routine, string method)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(routine, method);
            routines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        /// <summary>An exception is logged and ends the coroutine, as in Unity.</summary>
        internal void Advance(Coroutine coroutine)
        {
            try
            {
                coroutine.Step();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                coroutine.done = true;
            }
            if (coroutine.done)
                routines.Remove(coroutine);
        }

        internal void Wake()
        {
            if (awake)
                return;
            awake = true;
            Engine.behaviours.Add(this);
            Send("Awake");
        }

        /// <summary>Calls the parameterless method of that name, private ones too; an IEnumerator result runs as a coroutine.</summary>
        internal void Send(string message)
        {
            MethodInfo method = Method(GetType(), message);
            try
            {
                IEnumerator routine = method == null ? null : method.Invoke(this, null) as IEnumerator;
                if (routine != null)
                    StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            return method;
        }

        internal override void DestroyComponent()
        {
            StopAllCoroutines();
            if (awake)
            {
                Engine.behaviours.Remove(this);
                Send("OnDestroy");
            }
            base.DestroyComponent();
        }
    }
}
