// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms, part of the sign-in stand-in: the local user is never signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;
    using UnityEngine.SocialPlatforms.Impl;

    /// <summary>
    /// Reports answer false, as nobody is signed in; the UIs are only printed.
    /// </summary>
    public static class Social
    {
        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements UI");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: leaderboard UI");
        }
    }
}
