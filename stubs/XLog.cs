// Replacement for XLog, the logging library, which no registry serves: written from this project's
// calls. Loggers hand entries to the targets whose level range holds them, formatted by the config.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using XLog.Categories;
using XLog.Formatters;

namespace XLog
{
    public enum LogLevel
    {
        Debug,
        Trace,
        Info,
        Warning,
        Error,
        Fatal
    }

    public class Entry
    {
        public DateTime Time;
        public LogLevel Level;
        public long Category;
        public string LoggerName;
        public string Message;
    }

    public interface IFormatter
    {
        string Format(Entry entry);
    }

    public interface ILogStorage
    {
        IEnumerable<byte[]> GetLastLogs(int count);
    }

    public abstract class Target
    {
        /// <summary>
        /// Every target here writes with the config's formatter.
        /// </summary>
        protected Target(IFormatter formatter)
        {
        }

        public abstract void Write(Entry entry, IFormatter formatter);

        public abstract void Write(string content);
    }

    public class LogConfig
    {
        private IFormatter Formatter = new SlowLineFormatter(new DefaultCategoryFormatter(new LogCategoryRegistrar()), false);
        private readonly List<TargetConfig> TargetConfigs = new List<TargetConfig>();

        public LogCategoryRegistrar CategoryRegistrar { get; } = new LogCategoryRegistrar();

        public bool IsEnabled { get; set; }

        public void AddTarget(LogLevel minLevel, LogLevel maxLevel, Target target) =>
            TargetConfigs.Add(new TargetConfig { MinLevel = minLevel, MaxLevel = maxLevel, Target = target });

        internal void Write(Entry entry)
        {
            if (!IsEnabled) return;
            foreach (var targetConfig in TargetConfigs.Where(t => entry.Level >= t.MinLevel && entry.Level <= t.MaxLevel))
            {
                targetConfig.Target.Write(entry, Formatter);
            }
        }

        private class TargetConfig
        {
            public LogLevel MinLevel;
            public LogLevel MaxLevel;
            public Target Target;
        }
    }

    public class LogManager
    {
        public static LogManager Default { get; } = new LogManager();

        /// <summary>
        /// Settable so that a test can start from a fresh config; loggers always write to the
        /// current one.
        /// </summary>
        public LogConfig Config { get; set; } = new LogConfig();

        public Logger GetLogger(string name) => new Logger(name);
    }

    public class Logger
    {
        private readonly string _name;

        internal Logger(string name)
        {
            _name = name;
        }

        public void Debug(string message) => Write(LogLevel.Debug, 0, message);

        public void Trace(string message) => Write(LogLevel.Trace, 0, message);

        public void Info(string message) => Write(LogLevel.Info, 0, message);

        public void Info(long category, string message) => Write(LogLevel.Info, category, message);

        /// <summary>
        /// Category 0 is none; a negative category is switched off and not written.
        /// </summary>
        private void Write(LogLevel level, long category, string message)
        {
            if (category < 0) return;
            LogManager.Default.Config.Write(new Entry
            {
                Time = DateTime.Now, Level = level, Category = category, LoggerName = _name, Message = message
            });
        }
    }
}

namespace XLog.Categories
{
    public class LogCategoryRegistrar
    {
        private readonly List<string> _names = new List<string>();

        /// <summary>
        /// Ids start at 1.
        /// </summary>
        public long Register(string name)
        {
            _names.Add(name);
            return _names.Count;
        }

        public string GetName(long id) => id > 0 && id <= _names.Count ? _names[(int)id - 1] : null;
    }
}

namespace XLog.Formatters
{
    public class DefaultCategoryFormatter
    {
        private readonly LogCategoryRegistrar _registrar;

        public DefaultCategoryFormatter(LogCategoryRegistrar registrar)
        {
            _registrar = registrar;
        }

        /// <summary>
        /// The registered name, or empty for no or an unknown category.
        /// </summary>
        public string Format(long category) => _registrar.GetName(category) ?? "";
    }

    /// <summary>
    /// One line an entry: time (when asked for), level, category, logger name and message.
    /// </summary>
    public class SlowLineFormatter : IFormatter
    {
        private readonly DefaultCategoryFormatter _categoryFormatter;
        private readonly bool _writeTime;

        public SlowLineFormatter(DefaultCategoryFormatter categoryFormatter, bool writeTime)
        {
            _categoryFormatter = categoryFormatter;
            _writeTime = writeTime;
        }

        public string Format(Entry entry) =>
            (_writeTime ? entry.Time.ToString("HH:mm:ss.fff ") : "") +
            $"{entry.Level} [{_categoryFormatter.Format(entry.Category)}] {entry.LoggerName}: {entry.Message}";
    }
}

namespace XLog.NET.Targets
{
    /// <summary>
    /// Keeps formatted entries as UTF-8 up to a number of bytes, dropping the oldest first.
    /// </summary>
    public class InMemoryBufferTarget : Target, ILogStorage
    {
        private readonly int _maxBytes;
        private readonly Queue<byte[]> _logs = new Queue<byte[]>();
        private int _bytes;

        public InMemoryBufferTarget(int maxBytes) : base(null)
        {
            _maxBytes = maxBytes;
        }

        public override void Write(Entry entry, IFormatter formatter) => Write(formatter.Format(entry));

        public override void Write(string content)
        {
            var log = Encoding.UTF8.GetBytes(content);
            _logs.Enqueue(log);
            for (_bytes += log.Length; _bytes > _maxBytes;) _bytes -= _logs.Dequeue().Length;
        }

        public IEnumerable<byte[]> GetLastLogs(int count) => _logs.Skip(Math.Max(0, _logs.Count - count)).ToArray();
    }
}
