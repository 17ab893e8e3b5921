// Stand-in for the NLog port (namespace NLog.Core) the app was written against: a thin layer
// that hands every call on to the real NLog package.
using System;
using System.Collections.ObjectModel;

namespace NLog.Core
{
    public sealed class LogLevel
    {
        internal readonly global::NLog.LogLevel Inner;
        LogLevel(global::NLog.LogLevel inner) { Inner = inner; }
        public static readonly LogLevel Trace = new LogLevel(global::NLog.LogLevel.Trace);
        public static readonly LogLevel Debug = new LogLevel(global::NLog.LogLevel.Debug);
        public static readonly LogLevel Info = new LogLevel(global::NLog.LogLevel.Info);
        public static readonly LogLevel Warn = new LogLevel(global::NLog.LogLevel.Warn);
        public static readonly LogLevel Error = new LogLevel(global::NLog.LogLevel.Error);
        public static readonly LogLevel Fatal = new LogLevel(global::NLog.LogLevel.Fatal);
        public override string ToString() => Inner.ToString();
    }

    public sealed class Logger
    {
        readonly global::NLog.Logger _inner;
        internal Logger(global::NLog.Logger inner) { _inner = inner; }
        public string Name => _inner.Name;
        public void Trace(string message, params object[] args) => _inner.Trace(message, args);
        public void Debug(string message, params object[] args) => _inner.Debug(message, args);
        public void Info(string message, params object[] args) => _inner.Info(message, args);
        public void Warn(string message, params object[] args) => _inner.Warn(message, args);
        public void Error(string message, params object[] args) => _inner.Error(message, args);
        public void Fatal(string message, params object[] args) => _inner.Fatal(message, args);
        public void LogException(LogLevel level, string message, Exception exception) => _inner.Log(level.Inner, exception, message);
        public void ErrorException(string message, Exception exception) => _inner.Error(exception, message);
    }

    public static class LogManager
    {
        static Config.LoggingConfiguration _configuration;
        public static Logger GetLogger(string name) => new Logger(global::NLog.LogManager.GetLogger(name));

        /// <summary>Assigning the configuration (again) makes NLog apply it.</summary>
        public static Config.LoggingConfiguration Configuration
        {
            get => _configuration;
            set { _configuration = value; global::NLog.LogManager.Configuration = value?.Inner; }
        }
    }
}

namespace NLog.Core.Targets
{
    public abstract class Target
    {
        internal abstract global::NLog.Targets.Target Inner { get; }
    }

    public sealed class ConsoleTarget : Target
    {
        readonly global::NLog.Targets.ConsoleTarget _inner = new global::NLog.Targets.ConsoleTarget();
        internal override global::NLog.Targets.Target Inner => _inner;
        public string Layout { get => _inner.Layout?.ToString(); set => _inner.Layout = value; }
    }

    /// <summary>Sends each line to an address such as tcp://127.0.0.1:4505 or udp://host:port.</summary>
    public sealed class NetworkTarget : Target
    {
        readonly global::NLog.Targets.NetworkTarget _inner = new global::NLog.Targets.NetworkTarget { NewLine = true };
        internal override global::NLog.Targets.Target Inner => _inner;
        public string Address { get => _inner.Address?.ToString(); set => _inner.Address = value; }
        public string Layout { get => _inner.Layout?.ToString(); set => _inner.Layout = value; }
    }
}

namespace NLog.Core.Config
{
    public sealed class LoggingConfiguration
    {
        internal readonly global::NLog.Config.LoggingConfiguration Inner = new global::NLog.Config.LoggingConfiguration();
        public LoggingConfiguration() { LoggingRules = new RuleList(Inner); }

        public Collection<LoggingRule> LoggingRules { get; }
        public void AddTarget(string name, Targets.Target target) => Inner.AddTarget(name, target.Inner);
        public void RemoveTarget(string name) => Inner.RemoveTarget(name);

        sealed class RuleList : Collection<LoggingRule>
        {
            readonly global::NLog.Config.LoggingConfiguration _config;
            public RuleList(global::NLog.Config.LoggingConfiguration config) { _config = config; }
            protected override void InsertItem(int index, LoggingRule item) { base.InsertItem(index, item); _config.LoggingRules.Add(item.Inner); }
            protected override void RemoveItem(int index) { _config.LoggingRules.Remove(this[index].Inner); base.RemoveItem(index); }
            protected override void ClearItems() { foreach (var rule in this) _config.LoggingRules.Remove(rule.Inner); base.ClearItems(); }
            protected override void SetItem(int index, LoggingRule item) { RemoveItem(index); InsertItem(index, item); }
        }
    }

    public sealed class LoggingRule
    {
        internal readonly global::NLog.Config.LoggingRule Inner;
        public LoggingRule(string loggerNamePattern, LogLevel minLevel, Targets.Target target)
        {
            Inner = new global::NLog.Config.LoggingRule(loggerNamePattern, minLevel.Inner, target.Inner);
        }
    }
}
