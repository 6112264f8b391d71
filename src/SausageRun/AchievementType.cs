namespace SausageRun
{
    /// <summary>
    /// Contiguous from 0: StringHelper's achievement arrays are indexed by value.
    /// </summary>
    public enum AchievementType
    {
        RESET,
        SURVIVOR,
        WALKING_DEAD,
        SAUSAGE_PARTY,
        SHOPPER,
        HOARDER,
        COLLECTOR,
        ROI,
        CARDIO,
        DIE_HARD,
        BARBECUE,
        SHORT_RUN,
        LONG_DISTANCE,
        OVER_ACHIEVER
    }
}
