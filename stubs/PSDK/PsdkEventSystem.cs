// Stand-in for the PSDK ads/analytics SDK (TabTale.Plugins.PSDK): the singleton base and the event system the game subscribes to.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public enum AppLifeCycleResumeState
    {
        ALCRS_RESTART_APP,
        ALCRS_NEW_SESSION,
        ALCRS_RESUME
    }

    public enum ConsentFormType
    {
        ANY
    }

    /// <summary>
    /// One lazily made instance per type; EngineHost.Reset drops it, so the next use starts afresh.
    /// </summary>
    public class PsdkSingleton<T> where T : PsdkSingleton<T>, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                    EngineHost.Resetting += Drop;
                }
                return instance;
            }
        }

        private static void Drop()
        {
            EngineHost.Resetting -= Drop;
            instance.OnDropped();
            instance = null;
        }

        protected virtual void OnDropped()
        {
        }
    }

    /// <summary>
    /// The SDK answers asynchronously: the stand-in's services queue their events, and the queue
    /// runs after the Update calls of the next frame (events queued while it runs wait a frame more).
    /// </summary>
    public class PsdkEventSystem : PsdkSingleton<PsdkEventSystem>
    {
        public event Action onPsdkReady;
        public event Action<AppLifeCycleResumeState> onResumeEvent;
        public event Action<AudioClip> onPlaySoundEvent;
        public event Action onStartAnimationEndedEvent;
        public event Action<bool> pauseGameMusicEvent;
        public event Action<string, long> onShownEvent;
        public event Action<string, long> onShownFailedEvent;
        public event Action<string, long> onLocationLoadedEvent;
        public event Action<string, long> onClosedEvent;
        public event Action<string, string> onLocationFailedEvent;
        public event Action<ConsentFormType> OnRemoteConsentModeReadyEvent;
        public event Action<string, Dictionary<string, object>> OnRequestEngagementCompleteEvent;
        public event Action<bool> onRewardedAdDidClosedWithResultEvent;
        public event Action onRewardedAdIsNotReadyEvent;

        private List<Action> queued = new List<Action>();

        public PsdkEventSystem()
        {
            EngineHost.Updated += RunQueued;
        }

        protected override void OnDropped()
        {
            EngineHost.Updated -= RunQueued;
            PsdkAnalytics.ServedGroup = null;
        }

        private void RunQueued()
        {
            if (queued.Count == 0)
            {
                return;
            }
            var now = queued;
            queued = new List<Action>();
            foreach (var raise in now)
            {
                raise();
            }
        }

        private void Later(Action raise)
        {
            queued.Add(raise);
        }

        internal void RaisePsdkReady()
        {
            Later(() => onPsdkReady?.Invoke());
        }

        internal void RaiseResume(AppLifeCycleResumeState state)
        {
            Later(() => onResumeEvent?.Invoke(state));
        }

        internal void RaiseConsentFormReady(ConsentFormType formType)
        {
            Later(() => OnRemoteConsentModeReadyEvent?.Invoke(formType));
        }

        /// <summary>
        /// Shown on the next frame, closed on the frame after.
        /// </summary>
        internal void RaiseShownThenClosed(string location, long attributes)
        {
            Later(() =>
            {
                onShownEvent?.Invoke(location, attributes);
                Later(() => onClosedEvent?.Invoke(location, attributes));
            });
        }

        internal void RaiseRequestEngagementComplete(string decisionPoint, Dictionary<string, object> response)
        {
            Later(() => OnRequestEngagementCompleteEvent?.Invoke(decisionPoint, response));
        }

        internal void RaiseRewardedAdClosed(bool rewarded)
        {
            Later(() => onRewardedAdDidClosedWithResultEvent?.Invoke(rewarded));
        }
    }
}
