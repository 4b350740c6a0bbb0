/*
 * Reflection helpers that reach XLog's private target list to find targets that also store logs,
 * and read their latest entries as text.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using XLog;
using XLog.NET.Targets;

namespace Infra.Logging.Sending
{
    public static class LogExtensions
    {
        public static System.Collections.Generic.IEnumerable<string> GetLogs(this LogConfig config, int count)
        {
            // Asks each storage for its last count logs and joins them in storage order. ToArray
            // reads them here, while UTF-8 decoding waits until the result is enumerated.
            var byteLogs = config
                .GetLogStorages()
                .SelectMany(t => t.GetLastLogs(count))
                .ToArray();

            return byteLogs.Select(log => Encoding.UTF8.GetString(log, 0, log.Length));
        }

        public static System.Collections.Generic.IEnumerable<ILogStorage> GetLogStorages(this LogConfig config)
        {
            // An exception while reading the TargetConfigs field yields an empty sequence instead
            // of a throw.
            try
            {
                var targetConfigs = typeof(LogConfig)
                    .GetTypeInfo()
                    .GetDeclaredField("TargetConfigs")
                    .GetValue(config);

                return ((System.Collections.IEnumerable)targetConfigs).Cast<object>()
                    .Select(x => x.GetType().GetTypeInfo().GetDeclaredField("Target").GetValue(x))
                    .OfType<ILogStorage>();
            }
            catch
            {
                return System.Linq.Enumerable.Empty<ILogStorage>();
            }
        }
    }
}
