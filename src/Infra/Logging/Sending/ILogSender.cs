/*
 * Sends raw log buffers with a description, and the task yields a string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Infra.Logging.Sending
{
    public interface ILogSender
    {
        Task<string> Send(IReadOnlyList<byte[]> logs, string description);
    }
}
