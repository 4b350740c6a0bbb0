/*
 * Platform-side target that schedules a batch of notifications or cancels all of them.
 */
namespace Infra.Notification
{
  public interface INotificationProcessor
  {
    void ScheduleNotifications(ScheduledNotification[] scheduledNotifications);
    void CancelNotifications();
  }
}
