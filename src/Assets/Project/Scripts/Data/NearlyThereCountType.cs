/*
 * Choices for the count shown by a SkinAchievement's NearlyThereCount hint.
 */
namespace Assets.Project.Scripts.Data
{
    public enum NearlyThereCountType
    {
        ShowCurrent,
        ShowDistance,
        ShowTarget,
        ShowCurrentDistance
    }
}
