/*
 * Holds two global flags, local notifications and forced online play, that ParseTestResult sets
 * from a test result string matched to test_key. Each of the four recognised strings sets both
 * flags at once. Any other string, including null, matches no case and leaves both flags as they
 * were.
 */
namespace SausageRun.Data
{
    public static class ForceOnline_And_NotificationsConfig
    {
        public static bool hasLocalNotifications;
        public static bool forceOnline = false;

        public static string test_key = "force_online_and_notifications";

        public static void ParseTestResult(string result)
        {
            switch(result)
            {
                case "force_online_off_notifications_off":
                    hasLocalNotifications = false;
                    forceOnline = false;
                    break;
                case "force_online_on_notifications_off":
                    hasLocalNotifications = false;
                    forceOnline = true;
                    break;
                case "force_online_off_notifications_on":
                    hasLocalNotifications = true;
                    forceOnline = false;
                    break;
                case "force_online_on_notifications_on":
                    hasLocalNotifications = true;
                    forceOnline = true;
                    break;
            }
        }
    }
}
