// Stand-in for Google Play Games sign-in (GooglePlayGames): a platform the player is never signed in to.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static void Activate()
        {
            if (DebugLogEnabled)
            {
                Debug.Log("Play Games: activated (never signed in)");
            }
        }

        /// <summary>
        /// Nobody is signed in, so there is no one to sign out.
        /// </summary>
        public void SignOut()
        {
            if (DebugLogEnabled)
            {
                Debug.Log("Play Games: sign out (not signed in)");
            }
        }
    }
}

namespace GooglePlayGames.Native
{
    public static class NativeClient
    {
        /// <summary>
        /// Kept, and never called: no one is signed in, so no one is signed out.
        /// </summary>
        public static Action SignOutCallback { get; private set; }

        public static void RegisterSignOutCallback(Action callback)
        {
            SignOutCallback = callback;
        }
    }
}
