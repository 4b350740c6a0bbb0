using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Infra.Logging.Sending
{
    /// <summary>
    /// There is no log server: the description and the logs are saved as text in a new file of the
    /// given folder, whose path is returned.
    /// </summary>
    public class FileLogSender : ILogSender
    {
        private readonly string _folder;

        public FileLogSender(string folder)
        {
            _folder = folder;
        }

        public async Task<string> Send(IReadOnlyList<byte[]> logs, string description)
        {
            Directory.CreateDirectory(_folder);
            var path = Path.Combine(_folder, $"logs-{DateTime.Now:yyyyMMdd-HHmmss-fff}.txt");
            await File.WriteAllTextAsync(path,
                description + string.Concat(logs.Select(log => Encoding.UTF8.GetString(log) + Environment.NewLine)));
            return path;
        }
    }
}
