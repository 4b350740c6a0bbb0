/*
 * Carries one notification's title and body text, which the Android processor copies into Title
 * and Text.
 */
namespace Infra.Notification
{
  public class LocalNotificationMessage
  {
    public readonly string Title;
    public readonly string Message;

    public LocalNotificationMessage(string title, string message)
    {
      Title = title;
      Message = message;
    }

    public int Id { get; set; }
  }
}
