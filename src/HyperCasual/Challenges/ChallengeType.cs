/*
 * Enums for the kinds of challenge goal and the kinds of challenge reward. Every member has an
 * explicit integer value, so reordering the members keeps their numbers.
 */
namespace HyperCasual.Challenges
{
    public enum ChallengeType
    {
        ScorePoints = 0,
        Revive = 1,
        CollectCoins = 2,
        CollectPowerups = 3,
        CombinePowerups = 4,
        DodgeObstacles = 5,
        PlayRounds = 6,
        PlayAs = 7,
        SelectPlayerType = 8,
    }

    public enum RewardType
    {
        NoReward = 0,
        Coins = 1,
        Skin = 2,
        Other = 3,
    }
}
