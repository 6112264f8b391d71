// Stand-in for the PSDK ads/analytics SDK (TabTale.Plugins.PSDK): the app life cycle manager, which keeps its settings and judges each return from the background.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// The cold start is a restart of the app. Each return from the background raises the resume
    /// event with the state the time away gives (Time.realtimeSinceStartup, which runs on in the
    /// background): past the restart seconds a restart, past the new-session seconds a new
    /// session, else a plain resume. OnResume answers the latest state.
    /// </summary>
    public class PsdkAppLifeCycleManager
    {
        private AppLifeCycleResumeState state = AppLifeCycleResumeState.ALCRS_RESTART_APP;
        private float leftAt;

        public int[] ConfigParams { get; private set; }

        public void SetConfigParams(int newSessionSeconds, int restartSeconds, int third)
        {
            ConfigParams = new[] { newSessionSeconds, restartSeconds, third };
        }

        public AppLifeCycleResumeState OnResume()
        {
            return state;
        }

        internal void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                leftAt = Time.realtimeSinceStartup;
                return;
            }
            float away = Time.realtimeSinceStartup - leftAt;
            if (away > ConfigParams[1])
            {
                state = AppLifeCycleResumeState.ALCRS_RESTART_APP;
            }
            else if (away > ConfigParams[0])
            {
                state = AppLifeCycleResumeState.ALCRS_NEW_SESSION;
            }
            else
            {
                state = AppLifeCycleResumeState.ALCRS_RESUME;
            }
            PsdkEventSystem.Instance.RaiseResume(state);
        }
    }
}
