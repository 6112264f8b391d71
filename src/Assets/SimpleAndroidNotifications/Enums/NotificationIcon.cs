/*
 * Enumerates twenty-one icon choices, numbered by declaration order from Bell at 0 to Wrench at
 * 20, so reordering changes their numbers.
 */
namespace Assets.SimpleAndroidNotifications.Enums
{
    public enum NotificationIcon
    {
        Bell,
        Biohazard,
        Clock,
        Cloud,
        Coin,
        Crown,
        Diamond,
        Dollar,
        Event,
        Gear,
        Heart,
        Message,
        Power,
        Return,
        Save,
        Sausage,
        Search,
        Skull,
        Star,
        Sync,
        Wrench
    }
}
