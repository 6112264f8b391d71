using System;
using UnityEngine;

namespace SausageRun.Settings
{
    /// <summary>
    /// Serializable so these values are edited in the Inspector on whatever asset or component
    /// holds them.
    /// </summary>
    [Serializable]
    public class StatisticsSettings
    {
        /// <summary>
        /// Cap on how many past runs statistics keep; older runs beyond this count are dropped.
        /// </summary>
        public int MAX_RUNS_TO_STORE = 10; // maximum runs that are recored in statistics
    }
}
