using System;
using System.Threading;

namespace Xpool.Notification
{
  /// <summary>
  /// Dispose detaches the focus and quit handlers that Initialize attached.
  /// </summary>
  public interface ILocalNotificationsService : IDisposable
  {
    void Initialize(CancellationToken stopToken);
  }
}
