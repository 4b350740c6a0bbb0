/*
 * Sets up the default XLog configuration at start-up: it swaps in a custom formatter, registers
 * log groups, enables logging and attaches output targets by build type.
 */
using XLog;
using XLog.Categories;
using XLog.Formatters;
using XLog.NET.Targets;
using XLog.Unity;

namespace Infra.Logging
{
    public class LoggingInitializer
    {
        private readonly LoggerConfiguration _loggerConfiguration;

        public LoggingInitializer(LoggerConfiguration loggerConfiguration)
        {
            _loggerConfiguration = loggerConfiguration;
        }

        public void Initialize(LogGroups logGroups)
        {
            var formatter = new SlowLineFormatter(new DefaultCategoryFormatter(LogManager.Default.Config.CategoryRegistrar), true);

            // The formatter is written into a non-public instance field named Formatter. If that
            // field is absent, the null-conditional call skips it and the existing formatter
            // stays.
            var config = LogManager.Default.Config;

            // SET OUR FORMATTER
            config
                .GetType()
                .GetField("Formatter", System.Reflection.BindingFlags.NonPublic |
                                              System.Reflection.BindingFlags.Instance)
                ?.SetValue(config, formatter);

            logGroups.Initialize(config, _loggerConfiguration);

            config.IsEnabled = true;
            // Release builds log Info and above only to memory. Debug builds lower this to Debug
            // and also echo to the Unity console.
            var minLevel = LogLevel.Info; //release build

            if (UnityEngine.Debug.isDebugBuild)
            {
                minLevel = LogLevel.Debug;
                config.AddTarget(minLevel, LogLevel.Fatal, new XLog.Unity.UnityConsoleTarget());
            }

            // MEMORY

            var targetMemory = new InMemoryBufferTarget(524288); // 512 KIB
            config.AddTarget(minLevel, LogLevel.Fatal, targetMemory);
        }
    }
}
