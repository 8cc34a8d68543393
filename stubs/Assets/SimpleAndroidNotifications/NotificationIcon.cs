// Stands in for the Simple Android Notifications plug-in's small icon choice.
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Message }
}
