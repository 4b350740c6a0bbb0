/*
 * No-op INotificationProcessor: both calls return without doing anything, so the service's
 * scheduling has no visible effect.
 */
namespace Infra.Notification
{
  public class NotificationProcessorStub : INotificationProcessor
  {
    public void ScheduleNotifications(ScheduledNotification[] scheduledNotifications)
    {
    }

    public void CancelNotifications()
    {
    }
  }
}
