/*
 * Holds an event name with its data, and enums for ad, mission and tutorial event parameters.
 */
using System.Collections.Generic;

namespace SausageRun
{
    public struct CachedEvent
    {
        public string eventName;
        public Dictionary<string, object> data;
    }

    public enum RVType
    {
        Impression = 0,
        Clicked = 1,
        Watched = 2
    }
    
    public enum MissionStart
    {
        New = 0,
        Restart = 1,
        Retry = 2
    }

    public enum MissionFail
    {
        WithRevive = 0,
        NoRevive = 1,
        /// <summary>
        /// The values below have no explicit number and continue from NoRevive, so RevivePurchased
        /// is 2, RevivialOfferedAccepted is 3 and RevivialOfferedRejected is 4.
        /// </summary>
        RevivePurchased,
        RevivialOfferedAccepted,
        RevivialOfferedRejected
    }

    public enum MissionType
    {
        Endless = 0,
        Levels = 1
    }

    public enum MissionTutorial
    {
        Included = 0,
        NotIncluded = 1
    }
}
