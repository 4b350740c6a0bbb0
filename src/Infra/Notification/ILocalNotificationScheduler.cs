/*
 * Supplies notifications to schedule; the service skips a null list instead of failing.
 */
using System.Collections.Generic;

namespace Infra.Notification
{
  public interface ILocalNotificationScheduler
  {
    List<ScheduledNotification> GetNotifications();
  }
}
