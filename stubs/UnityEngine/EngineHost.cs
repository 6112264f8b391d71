// Stand-in for UnityEngine (engine core): EngineHost — the frame loop that the host and the tests drive.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static float fixedAccumulator;
        internal static bool quitRequested;

        // The app has quit: no more frames run.
        public static bool HasQuit { get; private set; }

        public static event Action FixedStepped;
        public static event Action Updated;
        public static event Action LateUpdated;
        public static event Action Resetting;
        public static event Action<bool> ApplicationPaused;

        // In the background (SetApplicationPause(true)) until the app is brought back.
        public static bool InBackground { get; private set; }

        // One frame in Unity's order: fixed steps, Update, coroutines, LateUpdate, end of frame.
        public static void Frame(float deltaTime = 1f / 60f)
        {
            if (HasQuit)
                return;
            Time.unscaledDeltaTime = deltaTime;
            Time.frameDelta = deltaTime * Time.timeScale;
            Time.time += Time.frameDelta;
            Time.unscaledTime += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;
            Input.BeginFrame();

            World.RunStarts();
            fixedAccumulator += Time.frameDelta;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedStepDelta = Time.fixedDeltaTime;
                try
                {
                    World.Broadcast("FixedUpdate");
                    Raise(FixedStepped);
                    Coroutines.Resume(Coroutine.Wait.FixedUpdate);
                }
                finally
                {
                    Time.fixedStepDelta = -1f;
                }
            }

            World.RunStarts();
            World.Broadcast("Update");
            Raise(Updated);
            Coroutines.Resume(Coroutine.Wait.None);

            World.RunStarts();
            World.Broadcast("LateUpdate");
            Raise(LateUpdated);
            Coroutines.Resume(Coroutine.Wait.EndOfFrame);

            World.ProcessDestroys();
            Invokes.Run();
            SceneManagement.SceneManager.ProcessLoad();
            if (quitRequested)
                Quit();
        }

        // Frames of 1/60 s until that much game time has passed (real time while the game is paused).
        // In the background no frames run, as on the phone: only the real-time clock moves on.
        public static void RunSeconds(float seconds)
        {
            if (InBackground)
            {
                Time.realtimeSinceStartup += seconds;
                return;
            }
            float elapsed = 0f;
            while (elapsed < seconds - 1e-4f && !HasQuit)
            {
                Frame();
                elapsed += Time.timeScale > 0f ? Time.frameDelta : Time.unscaledDeltaTime;
            }
        }

        // Destroys everything (no messages), clears the engine's static state and raises Resetting.
        public static void Reset()
        {
            World.Clear();
            Coroutines.Reset();
            Invokes.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
            Resources.Reset();
            SceneManagement.SceneManager.Reset();
            fixedAccumulator = 0f;
            quitRequested = false;
            HasQuit = false;
            InBackground = false;
            Raise(Resetting);
        }

        // OnApplicationPause and OnApplicationFocus to every behaviour of an active object, then ApplicationPaused.
        public static void SetApplicationPause(bool paused)
        {
            InBackground = paused;
            foreach (MonoBehaviour b in ActiveBehaviours())
                Messages.Send(b, "OnApplicationPause", paused);
            foreach (MonoBehaviour b in ActiveBehaviours())
                Messages.Send(b, "OnApplicationFocus", !paused);
            if (ApplicationPaused != null)
                ApplicationPaused(paused);
        }

        // The app quits (Application.Quit, or the end of the host's script): OnApplicationQuit to every
        // behaviour of an active object, then PlayerPrefs are written to their file; once only.
        public static void Quit()
        {
            if (HasQuit)
                return;
            HasQuit = true;
            foreach (MonoBehaviour b in ActiveBehaviours())
                Messages.Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // The woken behaviours of active objects, which the application's messages reach.
        private static MonoBehaviour[] ActiveBehaviours()
        {
            return Array.FindAll(World.Behaviours(), b => b.awoken && !b.destroyed && b.gameObject.activeInHierarchy);
        }

        private static void Raise(Action a)
        {
            if (a != null)
                a();
        }
    }
}
