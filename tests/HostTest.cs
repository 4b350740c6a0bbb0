using System;
using System.IO;
using System.Linq;
using Infra.Logging;
using Infra.Logging.Sending;
using Unity.Notifications.Android;
using UnityEngine;
using XLog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts on a fresh debug player: no live components, no pending notifications, a
    /// new log config, and the console captured.
    /// </summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly StringWriter ConsoleOut = new StringWriter();
        private readonly TextWriter _console = Console.Out;

        protected HostTest()
        {
            Engine.Reset();
            AndroidNotificationCenter.CancelAllNotifications();
            LogManager.Default.Config = new LogConfig();
            Debug.isDebugBuild = true;
            Console.SetOut(ConsoleOut);
        }

        protected static string Logs => string.Join("\n", LastLogs(50));

        /// <summary>
        /// The last entries without their time.
        /// </summary>
        protected static string[] LastLogs(int count) =>
            LogManager.Default.Config.GetLogs(count).Select(log => log.Substring(log.IndexOf(' ') + 1)).ToArray();

        protected static void InitializeLogging(string asset = nameof(LoggerConfiguration)) =>
            new LoggingInitializer(Resources.Load<LoggerConfiguration>(asset)).Initialize(new LogGroups());

        public void Dispose() => Console.SetOut(_console);
    }
}
