namespace Infra.Notification
{
  /// <summary>
  /// Keeps the state it is set to; notifications are on until switched off.
  /// </summary>
  public class NotificationSettingsHandler : INotificationSettingsHandler
  {
    public bool IsNotificationsEnabled { get; private set; } = true;

    public void SetNotificationsState(bool isEnabled)
    {
      IsNotificationsEnabled = isEnabled;
    }
  }
}
