// Stand-in for the MEC coroutine library (MovementEffects): a scheduler of IEnumerator<float> coroutines driven by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public enum Segment
    {
        Update,
        FixedUpdate,
        SlowUpdate
    }

    public struct CoroutineHandle
    {
        internal readonly int id;

        internal CoroutineHandle(int id)
        {
            this.id = id;
        }
    }

    /// <summary>
    /// A coroutine yields the segment time at which it wants to run again (0 for the next pass).
    /// Each segment keeps its own clock: Update on scaled time, FixedUpdate on fixed steps,
    /// SlowUpdate on unscaled time, stepping at most SlowUpdateInterval apart.
    /// </summary>
    public static class Timing
    {
        private const float SlowUpdateInterval = 1f / 7f;

        private class Routine
        {
            public int id;
            public IEnumerator<float> body;
            public Segment segment;
            public string tag;
            public float resumeAt;
            public int waitingOn;
            public bool done;
        }

        private static readonly List<Routine> routines = new List<Routine>();
        // Doubles, so that sums of frame times do not fall short of the times waited for.
        private static readonly double[] segmentTime = new double[3];
        private static double lastSlowStep;
        private static int nextId;
        private static Routine current;
        private static bool hooked;

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, Segment.Update, null);
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            return RunCoroutine(coroutine, Segment.Update, tag);
        }

        /// <summary>Runs the first step at once, in the caller's frame.</summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment, string tag)
        {
            Hook();
            Routine routine = new Routine { id = ++nextId, body = coroutine, segment = segment, tag = tag };
            routines.Add(routine);
            Step(routine);
            return new CoroutineHandle(routine.id);
        }

        public static float WaitForSeconds(float waitTime)
        {
            Segment segment = current != null ? current.segment : Segment.Update;
            return (float)(segmentTime[(int)segment] + waitTime);
        }

        /// <summary>
        /// Holds the running coroutine until the other one ends (NaN tells the scheduler so);
        /// one that already ended lets it go on at the next pass.
        /// </summary>
        public static float WaitUntilDone(CoroutineHandle otherCoroutine)
        {
            Routine target = Find(otherCoroutine.id);
            if (target == null || current == null)
            {
                return 0f;
            }
            current.waitingOn = target.id;
            return float.NaN;
        }

        public static void KillCoroutines(string tag)
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.tag == tag)
                {
                    End(routine);
                }
            }
        }

        public static void KillCoroutines(CoroutineHandle handle)
        {
            Routine routine = Find(handle.id);
            if (routine != null)
            {
                End(routine);
            }
        }

        private static Routine Find(int id)
        {
            return routines.Find(r => r.id == id);
        }

        private static void Step(Routine routine)
        {
            Routine outer = current;
            current = routine;
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            finally
            {
                current = outer;
            }

            // Killed during its own step.
            if (routine.done)
            {
                return;
            }
            if (!more)
            {
                End(routine);
                return;
            }
            float next = routine.body.Current;
            if (!float.IsNaN(next))
            {
                routine.resumeAt = next;
            }
        }

        private static void End(Routine routine)
        {
            routine.done = true;
            routines.Remove(routine);
            foreach (Routine waiter in routines)
            {
                if (waiter.waitingOn == routine.id)
                {
                    waiter.waitingOn = 0;
                    waiter.resumeAt = 0f;
                }
            }
        }

        private static void Process(Segment segment)
        {
            float now = (float)segmentTime[(int)segment];
            // Coroutines started during this pass have had their first step already.
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.done || routine.segment != segment || routine.waitingOn != 0 || now < routine.resumeAt)
                {
                    continue;
                }
                Step(routine);
            }
        }

        private static void OnFixedStepped()
        {
            segmentTime[(int)Segment.FixedUpdate] += Time.fixedDeltaTime;
            Process(Segment.FixedUpdate);
        }

        private static void OnUpdated()
        {
            segmentTime[(int)Segment.Update] += Time.deltaTime;
            Process(Segment.Update);

            segmentTime[(int)Segment.SlowUpdate] += Time.unscaledDeltaTime;
            if (segmentTime[(int)Segment.SlowUpdate] - lastSlowStep >= SlowUpdateInterval)
            {
                lastSlowStep = segmentTime[(int)Segment.SlowUpdate];
                Process(Segment.SlowUpdate);
            }
        }

        private static void Hook()
        {
            if (hooked)
            {
                return;
            }
            hooked = true;
            EngineHost.FixedStepped += OnFixedStepped;
            EngineHost.Updated += OnUpdated;
            EngineHost.Resetting += OnResetting;
        }

        private static void OnResetting()
        {
            routines.Clear();
            Array.Clear(segmentTime, 0, segmentTime.Length);
            lastSlowStep = 0.0;
            current = null;
            hooked = false;
            EngineHost.FixedStepped -= OnFixedStepped;
            EngineHost.Updated -= OnUpdated;
            EngineHost.Resetting -= OnResetting;
        }
    }
}
