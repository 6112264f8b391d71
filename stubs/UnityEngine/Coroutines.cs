// Stand-in for UnityEngine (engine core): Unity coroutines, yield instructions and MonoBehaviour.Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines run as stacks of enumerators that the frame loop steps through the static
    /// Coroutines list, and Invoke timers wait in the static Invokes list until Time.time reaches
    /// their due time; both lists outlive any single object and are emptied only by their Reset
    /// methods.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float seconds;
        private float until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f)
                    until = Time.realtimeSinceStartup + seconds;
                if (Time.realtimeSinceStartup < until)
                    return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    // A running coroutine: a stack of enumerators (nested IEnumerators run inside their caller).
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, Frame, Seconds, EndOfFrame, FixedUpdate, Routine }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal string methodName;
        internal bool finished;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        private int waitFrame;
        private float waitUntil;
        private Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready
        {
            get
            {
                switch (wait)
                {
                    case Wait.Frame: return Time.frameCount > waitFrame;
                    case Wait.Seconds: return Time.frameCount > waitFrame && Time.time >= waitUntil;
                    case Wait.Routine: return waitFor.finished;
                    default: return false;
                }
            }
        }

        // Runs until the next yield that waits, or to the end.
        internal void Step()
        {
            wait = Wait.None;
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished)
                    return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                waitFrame = Time.frameCount;
                if (y is IEnumerator)
                {
                    stack.Push((IEnumerator)y);
                    // A yield instruction is first asked on the next frame, after Update.
                    if (!(y is CustomYieldInstruction))
                        continue;
                    wait = Wait.Frame;
                    return;
                }
                if (y is WaitForSeconds)
                {
                    wait = Wait.Seconds;
                    waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame)
                    wait = Wait.EndOfFrame;
                else if (y is WaitForFixedUpdate)
                    wait = Wait.FixedUpdate;
                else if (y is Coroutine)
                {
                    waitFor = (Coroutine)y;
                    if (waitFor.finished)
                        continue;
                    wait = Wait.Routine;
                }
                else
                    wait = Wait.Frame;
                return;
            }
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Add(Coroutine c)
        {
            running.Add(c);
        }

        // Resumes every coroutine whose wait of the given kind is over (kind None: the frame/seconds/routine waits).
        internal static void Resume(Coroutine.Wait kind)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.finished)
                    continue;
                bool ready = kind == Coroutine.Wait.None ? c.Ready : c.wait == kind;
                if (ready)
                    c.Step();
            }
            running.RemoveAll(c => c.finished);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in owner.coroutines.ToArray())
                c.Stop();
        }

        internal static void Reset()
        {
            running.Clear();
        }
    }

    internal static class Invokes
    {
        private class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        private static readonly List<Timer> timers = new List<Timer>();

        internal static void Add(MonoBehaviour owner, string method, float time)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Time.time + time });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && (method == null || t.method == method));
        }

        // Calls the timers that are due (disabled behaviours and inactive objects too, as in Unity).
        internal static void Run()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.owner.destroyed)
                {
                    timers.Remove(t);
                    continue;
                }
                if (Time.time < t.due || !timers.Contains(t))
                    continue;
                timers.Remove(t);
                MethodInfo m = Messages.Find(t.owner.GetType(), t.method, null);
                if (m == null)
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else
                    Messages.Call(t.owner, m, null);
            }
        }

        internal static void Reset()
        {
            timers.Clear();
        }
    }
}
