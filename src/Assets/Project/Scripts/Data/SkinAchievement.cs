using System;
using SausageRun.Data;

namespace Assets.Project.Scripts.Data
{
    /// <summary>
    /// The statistic goal that unlocks one skin. A negative NearlyThereDistance keeps the
    /// achievement out of the revive hints.
    /// </summary>
    [Serializable]
    public class SkinAchievement
    {
        public SkinType Type;
        public int Target;
        public int NearlyThereDistance;
        public NearlyThereCountType NearlyThereCount;
        public GameText NearlyThereText;
        public GameText Requirement;
    }
}
