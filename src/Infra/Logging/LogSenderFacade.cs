/*
 * Gathers the newest log buffers from the first log storage on the default XLog configuration and
 * builds a text description of the device, app version and play time. It hands both to the
 * injected sender and returns the sender's task.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Infra.Core.DeviceInfo;
using Infra.Logging.Sending;
using XLog;

namespace Infra.Logging
{
    public class LogSenderFacade
    {
        private const int LogsCountToSend = 2;
        
        private readonly ILogSender _logSender;
        private readonly IDeviceInfo _deviceInfo;

        public LogSenderFacade(ILogSender logSender, IDeviceInfo deviceInfo)
        {
            _logSender = logSender;
            _deviceInfo = deviceInfo;
        }

        public Task<string> Send(TimeSpan timeFromGameStart)
        {
            var logsData = GetLogsData();
            var description = GetLogDescription(timeFromGameStart);
            return _logSender.Send(logsData, description);
        }

        /// <summary>
        /// First throws if no storage target is registered. Only the two most recent logs of that
        /// one storage are sent.
        /// </summary>
        private static byte[][] GetLogsData() =>
            LogManager.Default.Config.GetLogStorages().First().GetLastLogs(LogsCountToSend).ToArray();

        /// <summary>
        /// Builds four lines: device name, OS name with version, app version and game time, so 1 h
        /// 5 min 7 s gives GameTime: 01:05:07.
        /// </summary>
        private string GetLogDescription(TimeSpan timeFromGameStart)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(_deviceInfo.DeviceName);
            stringBuilder.AppendLine(_deviceInfo.OsName + " " + _deviceInfo.OsVersion);
            stringBuilder.AppendLine(_deviceInfo.ApplicationVersion);
            // Whole hours, then minutes and seconds, so 26 hours shows as 26:00:00.
            stringBuilder.AppendLine($"GameTime: {(int)timeFromGameStart.TotalHours:00}:{timeFromGameStart:mm\\:ss}");

            return stringBuilder.ToString();
        }
    }
}
