/*
 * Keeps per-session run flags in a ScriptableObject asset, which Load fetches from Resources at
 * PATH.
 */
using UnityEngine;

namespace TabTale
{
	[CreateAssetMenu(fileName = "SessionState", menuName = "Data/SessionState")]
	public class SessionState : ScriptableObject
	{
		public static string PATH = "data/state/SessionState";

		public int runCount;
		public bool isRevive;
		public bool isReload;

		public bool didBreakHighscore;
		public bool wasTutorialActive;
 		public int lastLevelPlayed;

        /// <summary>
        /// A revive takes priority over the run count: a revive on run 3 reports "revive", run 2
        /// without a revive reports "restart" and run 1 reports "new".
        /// </summary>
        public string startRunType
        {
            get
            {
                if (isRevive) return "revive";
                if (runCount > 1) return "restart";
                return "new";
            }
        }

        public static SessionState Load()
		{
			return Resources.Load<SessionState>(PATH);
		}
		
	}
}
