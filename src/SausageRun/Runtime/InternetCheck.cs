/*
 * Tracks internet reachability across calls to Update and raises BecameAvailable or
 * BecameUnavailable only when the result changes between consecutive calls. While ForceOff is set,
 * it reports unavailable whatever the network state.
 */
using System;
using UnityEngine;

namespace SausageRun.Runtime {
    [Serializable]
    public class InternetCheck {
        public bool IsAvailable;
        public bool WasAvailable;

        public bool ForceOff;

        public InternetCheck() {
            IsAvailable = false;
            WasAvailable = false;
        }

        public event EventHandler BecameAvailable;
        public event EventHandler BecameUnavailable;

        public void Update() {
            // The previous result is kept so that only transitions raise events. Both flags start
            // false, so a first Update with a connection raises BecameAvailable.
            WasAvailable = IsAvailable;
            IsAvailable = !ForceOff && !(Application.internetReachability == NetworkReachability.NotReachable);
            if (IsAvailable && !WasAvailable) {
                Raise(BecameAvailable);
            }
            if (!IsAvailable && WasAvailable) {
                Raise(BecameUnavailable);
            }
        }

        private void Raise(EventHandler handler) {
            if (handler != null)
                handler(this, null);
        }
    }
}
