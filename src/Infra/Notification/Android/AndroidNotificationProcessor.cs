/*
 * Delivers scheduled notifications through the Android notification center. The constructor
 * registers one high-importance channel and subscribes a handler that logs notifications received
 * while the app runs. ScheduleNotifications turns each ScheduledNotification into an
 * AndroidNotification and sends it on that channel. CancelNotifications clears them all.
 */
using Unity.Notifications.Android;
using XLog;

namespace Infra.Notification.Android
{
  public class AndroidNotificationProcessor : INotificationProcessor
  {
    /// <summary>
    /// The channel registration and every SendNotification call use this id, so the two must stay
    /// in step.
    /// </summary>
    private const string ChannelId = "com.telrania.xpool";
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AndroidNotificationProcessor));

    public AndroidNotificationProcessor()
    {
      AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel
      {
        Id = ChannelId,
        Name = "Default Channel",
        Importance = Importance.High,
        Description = "Generic notifications",
      });
      AndroidNotificationCenter.OnNotificationReceived += AndroidNotificationCenterOnOnNotificationReceived;
    }

    private void AndroidNotificationCenterOnOnNotificationReceived(int id, AndroidNotification notification,
      string channel)
    {
      var msg = "Notification received : " + id + "\n";
      msg += "\n Notification received: ";
      msg += "\n .Title: " + notification.Title;
      msg += "\n .Body: " + notification.Text;
      msg += "\n .Channel: " + channel;
      Log.Trace(msg);
    }

    public void ScheduleNotifications(ScheduledNotification[] scheduledNotifications)
    {
      foreach (ScheduledNotification scheduledNotification in scheduledNotifications)
      {
        AndroidNotification notificationParam = new AndroidNotification();
        notificationParam.Title = scheduledNotification.Message.Title;
        notificationParam.Text = scheduledNotification.Message.Message;
        notificationParam.FireTime = scheduledNotification.Time;
        notificationParam.SmallIcon = "icon_0";
        // RepeatInterval is copied only when IsRepeated is set; otherwise the notification fires
        // once at FireTime.
        if (scheduledNotification.IsRepeated)
        {
          notificationParam.RepeatInterval = scheduledNotification.RepeatInterval;
        }

        AndroidNotificationCenter.SendNotification(notificationParam, ChannelId);
      }
    }

    public void CancelNotifications()
    {
      // Removes pending and displayed notifications together, since there is no per-id cancel
      // here.
      AndroidNotificationCenter.CancelAllNotifications();
    }
  }
}
