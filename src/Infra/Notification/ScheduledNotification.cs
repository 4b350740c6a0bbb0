/*
 * Pairs a message with a fire time held in local time and an optional repeat interval; setting
 * RepeatInterval also sets IsRepeated, which is true only for a positive span.
 */
using System;

namespace Infra.Notification
{
  public class ScheduledNotification
  {
    public bool IsRepeated { get; set; }
    private TimeSpan _repeatInterval = TimeSpan.Zero;

    public TimeSpan RepeatInterval
    {
      get { return _repeatInterval; }
      set
      {
        IsRepeated = value > TimeSpan.Zero;
        _repeatInterval = value;
      }
    }

    public readonly LocalNotificationMessage Message;
    public readonly DateTime Time;

    public ScheduledNotification(LocalNotificationMessage message, DateTime time)
    {
      Message = message;
      // ToLocalTime treats a DateTime of Unspecified Kind as UTC, so such a time shifts by the UTC
      // offset.
      Time = time.ToLocalTime();
    }

    public override string ToString()
    {
      return string.Format("Local notification: {0}, starting time: {1:G}", Message.Title, Time);
    }
  }
}
