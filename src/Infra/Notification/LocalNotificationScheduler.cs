using System;
using System.Collections.Generic;
using System.Linq;

namespace Infra.Notification
{
  /// <summary>
  /// Hands out the reminders it was given, each timed its delay from the moment it is asked.
  /// </summary>
  public class LocalNotificationScheduler : ILocalNotificationScheduler
  {
    private readonly List<(LocalNotificationMessage Message, TimeSpan Delay, TimeSpan RepeatInterval)> _reminders = new();

    public void Add(LocalNotificationMessage message, TimeSpan delay, TimeSpan repeatInterval)
    {
      _reminders.Add((message, delay, repeatInterval));
    }

    public List<ScheduledNotification> GetNotifications()
    {
      return _reminders
        .Select(r => new ScheduledNotification(r.Message, DateTime.Now + r.Delay) { RepeatInterval = r.RepeatInterval })
        .ToList();
    }
  }
}
