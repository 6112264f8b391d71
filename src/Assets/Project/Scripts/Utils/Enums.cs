/*
 * Enums that name tutorial step states and the kinds of pickup and obstacle events.
 */
namespace Assets.Project.Scripts.Utils
{
    public enum TutorialStepState
    {
        Start,
        Complete
    }

    public enum PickupEventType
    {
        Impression,
        Collected
    }

    public enum ObstacleEventType
    {
        Impression,
        Pass,
        Fail
    }
}
