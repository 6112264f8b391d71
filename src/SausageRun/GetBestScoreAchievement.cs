/*
 * Maps the current player's sausage type to the best-score achievement it unlocks, with two types
 * for each achievement; any other type throws NotImplementedException.
 */
using System;
namespace SausageRun
{
    public static class GetBestScoreAchievement
    {
        public static AchievementType Perform()
		{
			switch (Player.Instance.playerType)
			{
				case SausageType.Weisswurst:
				case SausageType.GillFin: return AchievementType.SHORT_RUN;
				case SausageType.Blutwurst:
				case SausageType.FireBoots: return AchievementType.LONG_DISTANCE;
				case SausageType.Smoked:
				case SausageType.HoneyBun: return AchievementType.OVER_ACHIEVER;
				default: throw new NotImplementedException("unknown player type requested for best score achievement");
			}
		}
    }
}
