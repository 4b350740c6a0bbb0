/*
 * Holds the notifications on/off switch; when it is off, the service schedules nothing.
 */
namespace Infra.Notification
{
  public interface INotificationSettingsHandler
  {
    bool IsNotificationsEnabled { get; }

    void SetNotificationsState(bool isEnabled);
  }
}
