/*
 * Checks the logging setup end to end. Each test calls InitializeLogging from the base class to
 * load a LoggerConfiguration asset, writes through a logger named Test, then reads back what
 * reached the captured console and the in-memory buffer. Buffer entries come back through LastLogs
 * with the time stripped, so assertions compare level, group in brackets, logger name and message.
 * Every test starts from the reset engine and the fresh LogConfig set up by the base constructor.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infra.Core.DeviceInfo;
using Infra.Logging;
using Infra.Logging.Sending;
using UnityEngine;
using XLog;
using XLog.Categories;
using XLog.Formatters;
using XLog.Unity;
using Xunit;

namespace Tests
{
    public class LoggingTests : HostTest
    {
        /// <summary>
        /// C# runs this initializer before the HostTest constructor, so the logger is fetched
        /// before that constructor installs a new LogConfig.
        /// </summary>
        private readonly Logger _logger = LogManager.Default.GetLogger("Test");

        [Fact]
        public void InitializeRegistersGroupsAndWritesTheirNamesToConsoleAndBuffer()
        {
            InitializeLogging();
            _logger.Debug("debug");
            _logger.Info(LogGroups.Network, "network");

            // Reflection checks every public field of LogGroups, so a group added later is covered
            // without editing the test; each must be positive once initialized.
            Assert.All(typeof(LogGroups).GetFields(), group => Assert.True((long)group.GetValue(null) > 0));
            // In a debug build, Debug reaches the console; an empty pair of brackets marks a
            // message logged without a group.
            Assert.Contains("Debug [] Test: debug", ConsoleOut.ToString());
            Assert.Equal(new[] { "Info [Network] Test: network" }, LastLogs(1));
        }

        [Fact]
        public void GroupsSwitchedOffGetMinusOneAndAreNotWrittenWhileAMissingAssetEnablesAll()
        {
            // SomeGroupsOff is a Resources asset in which, by the assertion below, Network and
            // Store are switched off.
            InitializeLogging("SomeGroupsOff");
            _logger.Info(LogGroups.Network, "network");
            _logger.Info(LogGroups.Controllers, "controllers");

            Assert.Equal((-1L, -1L), (LogGroups.Network, LogGroups.Store));
            // Asking for nine entries when only two were logged shows the Network message was
            // dropped, not pushed out of the buffer.
            Assert.Equal(new[] { "Info [Controllers] Test: controllers" }, LastLogs(9));

            // An asset name that cannot be loaded turns every group back on, overwriting the -1
            // values from the previous call.
            InitializeLogging("Missing");
            Assert.True(LogGroups.Network > 0 && LogGroups.Store > 0);
        }

        [Fact]
        public void ReleaseBuildHasNoConsoleTargetAndKeepsInfoUp()
        {
            // Set before InitializeLogging, since the console target is chosen when logging is
            // initialized.
            Debug.isDebugBuild = false;
            InitializeLogging();
            _logger.Debug("debug");
            _logger.Info("info");

            Assert.Empty(ConsoleOut.ToString());
            // Debug is filtered out in release while Info is still kept in the buffer.
            Assert.Equal(new[] { "Info [] Test: info" }, LastLogs(9));
        }

        [Fact]
        public void ConsoleTargetSendsEachLevelToItsUnityLogCall()
        {
            var target = new UnityConsoleTarget();
            var formatter = new SlowLineFormatter(new DefaultCategoryFormatter(new LogCategoryRegistrar()), false);
            // One entry per LogLevel value in enum order; the six level words expected below show
            // two levels both written as errors.
            foreach (LogLevel level in Enum.GetValues(typeof(LogLevel))) target.Write(new Entry { Level = level }, formatter);
            target.Write("plain");

            // The first word of each line shows which Unity log call handled it, with warnings and
            // errors carrying a colon prefix; [..^1] drops the empty piece after the final
            // newline.
            Assert.Equal(new[] { "Debug", "Trace", "Info", "Warning:", "Error:", "Error:", "plain" },
                ConsoleOut.ToString().Split(Environment.NewLine)[..^1].Select(line => line.Split(' ')[0]));
        }

        [Fact]
        public void GetLogsGivesTheLastEntriesOfTheMemoryBuffer()
        {
            InitializeLogging();
            foreach (var message in new[] { "a", "b", "c" }) _logger.Info(message);
            // Three messages written and two requested: the newest two come back, oldest first.
            Assert.Equal(new[] { "Info [] Test: b", "Info [] Test: c" }, LastLogs(2));
        }

        [Fact]
        public async Task SendSavesTheDescriptionWithWholeHoursAndTheLastTwoEntries()
        {
            InitializeLogging();
            _logger.Info("a");
            var deviceInfo = new PlatformDeviceInfo();

            // A fresh temp file name per run keeps runs apart; Send returns the path it wrote.
            var path = await new LogSenderFacade(new FileLogSender(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())), deviceInfo)
                .Send(TimeSpan.FromHours(26));

            // Expected lines: device name, OS name with version, app version, then game time,
            // where 26 hours prints as 26:00:00 rather than rolling into a day, followed by the
            // last two buffer entries with their time.
            Assert.Equal(new[] { deviceInfo.DeviceName, deviceInfo.OsName + " " + deviceInfo.OsVersion, deviceInfo.ApplicationVersion,
                "GameTime: 26:00:00" }.Concat(LogManager.Default.Config.GetLogs(2)), File.ReadAllLines(path));
        }
    }
}
