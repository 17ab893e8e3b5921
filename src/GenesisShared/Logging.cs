using System.Diagnostics;

using NLog;
using NLog.Config;
using NLog.Targets;

namespace GenesisShared
{
    public class Logging
    {
        public Logging()
        {
        }

        private static string TRACE_KEY = "TraceAddress";

        private static LoggingRule _traceRule;
        private static NetworkTarget _traceTarget;

        /// <summary>
        /// All loggers go to the console at Info and above. Remote trace is turned on only if an
        /// address is stored in the keychain.
        /// </summary>
        public static void Init()
        {
            LoggingConfiguration config = new LoggingConfiguration();
            ConsoleTarget console = new ConsoleTarget();
            config.AddTarget("console", console);
            console.Layout = @"${level:uppercase=true} ${logger} ${message}";
            LoggingRule consoleRule = new LoggingRule("*", LogLevel.Info, console);
            config.LoggingRules.Add(consoleRule);

            string traceAddress = Keychain.Instance.Get(TRACE_KEY);
            if (traceAddress != null)
            {
                EnableRemoteTrace(config, traceAddress);
            }
            else
            {
                // On a fresh config this only clears the static rule and target, so a later enable
                // starts clean.
                DisableRemoteTrace(config);
            }

            LogManager.Configuration = config;
        }

        public static void SetRemoteTraceStatus(bool enabled, string traceAddress)
        {
            // The live configuration is edited and then reassigned, so NLog picks up the change.
            LoggingConfiguration config = LogManager.Configuration;

            if (enabled)
            {
                EnableRemoteTrace(config, traceAddress);

                Keychain.Instance.Set(TRACE_KEY, traceAddress);
            }
            else
            {
                // Logged before the network target is removed, so this message still reaches the
                // remote trace.
                Logger logger = LogManager.GetLogger("Logging");
                logger.Info("remote logging will be disabled");

                DisableRemoteTrace(config);

                Keychain.Instance.Remove(TRACE_KEY);
            }

            LogManager.Configuration = config;

            // Logged after the new configuration is applied, so it goes out through the new
            // network target.
            if (enabled)
            {
                Logger logger = LogManager.GetLogger("Logging");
                logger.Info("remote logging is enabled");
            }
        }

        private static void EnableRemoteTrace(LoggingConfiguration config, string traceAddress)
        {
            // Removing first keeps at most one network rule and target, and a second enable just
            // changes the address.
            DisableRemoteTrace(config);

            _traceTarget = new NetworkTarget();
            config.AddTarget("network", _traceTarget);
            _traceTarget.Address = traceAddress;
            _traceTarget.NewLine = true;
            // The remote target receives everything from Trace level up.
            _traceRule = new LoggingRule("*", LogLevel.Trace, _traceTarget);
            config.LoggingRules.Add(_traceRule);
        }

        private static void DisableRemoteTrace(LoggingConfiguration config)
        {
            if (_traceRule != null)
            {
                config.LoggingRules.Remove(_traceRule);
                _traceRule = null;
            }

            if (_traceTarget != null)
            {
                config.RemoveTarget("network");
                _traceTarget = null;
            }
        }
    }
}
