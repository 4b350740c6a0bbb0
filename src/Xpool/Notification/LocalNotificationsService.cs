/*
 * Schedules local notifications only while the app is out of focus. Losing focus or quitting
 * gathers notifications from every scheduler, sorts them by time and hands them to the processor.
 * Regaining focus cancels them. Initialize or IObserver.Start subscribes to the application
 * events, and Dispose or Stop unsubscribes, so the two calls should be paired; calling Initialize
 * twice attaches each handler twice. Every scheduling pass cancels first, so only the latest batch
 * stays pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Infra.Core;
using Infra.Notification;
using Infra.Observers;
using XLog;

namespace Xpool.Notification
{
  public class LocalNotificationsService : ILocalNotificationsService, IObserver
  {
    private readonly INotificationProcessor _notificationProcessor;
    private readonly List<ILocalNotificationScheduler> _notificationSchedulers;
    private readonly INotificationSettingsHandler _notificationSettings;
    private readonly ApplicationEvents _applicationEvents;

    public LocalNotificationsService(INotificationProcessor notificationProcessor,
      List<ILocalNotificationScheduler> notificationSchedulers, INotificationSettingsHandler notificationSettings,
      ApplicationEvents applicationEvents)
    {
      _notificationProcessor = notificationProcessor;
      _notificationSchedulers = notificationSchedulers;
      _notificationSettings = notificationSettings;
      _applicationEvents = applicationEvents;
    }

    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(LocalNotificationsService));

    public void Initialize(CancellationToken stopToken)
    {
      _applicationEvents.FocusRestore += ApplicationEventsOnFocusRestore;
      _applicationEvents.FocusLost += ApplicationEventsOnFocusLost;
      // Quitting reuses the focus-lost handler, so notifications are scheduled even when the app
      // exits without losing focus first.
      _applicationEvents.ApplicationQuitting += ApplicationEventsOnFocusLost;
    }

    public void Dispose()
    {
      _applicationEvents.FocusRestore -= ApplicationEventsOnFocusRestore;
      _applicationEvents.FocusLost -= ApplicationEventsOnFocusLost;
      _applicationEvents.ApplicationQuitting -= ApplicationEventsOnFocusLost;
    }

    /// <summary>
    /// As an observer it follows its controller: started, it listens; stopped, it lets go.
    /// </summary>
    void IObserver.Start() => Initialize(CancellationToken.None);

    void IObserver.Stop() => Dispose();

    private void ApplicationEventsOnFocusLost()
    {
      Log.Info("Scheduled notifications: ApplicationEventsOnFocusLost");
      ScheduleNotification();
    }

    private void ApplicationEventsOnFocusRestore()
    {
      Log.Info("Scheduled notifications: ApplicationEventsOnFocusRestore");
      _notificationProcessor.CancelNotifications();
    }

    private void ScheduleNotification()
    {
      // The cancel runs before the enabled check, so turning notifications off also clears
      // whatever an earlier pass scheduled.
      _notificationProcessor.CancelNotifications();
      if (!_notificationSettings.IsNotificationsEnabled) return;

      var notifications = new List<ScheduledNotification>();
      foreach (var notificationScheduler in _notificationSchedulers)
      {
        var addedNotifications = notificationScheduler.GetNotifications();
        // A scheduler that returns null contributes nothing, instead of making AddRange throw.
        if (addedNotifications != null)
        {
          notifications.AddRange(addedNotifications);
        }
      }
      // Sorts by local fire time: for example, times 18:00, 09:00 and 12:00 are sent as 09:00,
      // 12:00, 18:00, and the log lists them in the same order.
      notifications.Sort((x, y) => x.Time.CompareTo(y.Time));
      Log.Info("Scheduled notifications: " + Environment.NewLine +
               string.Concat(notifications.Select(x => x + Environment.NewLine).ToList()));
      // ToArray gives the processor its own array, so it does not share the list.
      _notificationProcessor.ScheduleNotifications(notifications.ToArray());
    }
  }
}
