namespace SausageRun
{
    /// <summary>
    /// What the rewarded video being watched pays; Undefined when none is pending.
    /// </summary>
    public enum RewardedVideoType
    {
        Undefined = 0,
        Revive,
        Coins,
        DoubleGift
    }
}
