/*
 * Wraps one NLog logger behind static helpers that map LogType values onto NLog level calls. The
 * static constructor first installs a default file configuration when none is loaded, then fetches
 * the logger, so every helper writes through that configured logger. PublishLog also echoes the
 * text through Term.LogMsg.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using NLog.Common;
using NLog.Config;
using NLog.Targets;
using NLog;

namespace HostShare.Service
{
    public class LogHelper
    {
        private static Logger _mLogger;

        [MethodImpl(MethodImplOptions.NoInlining)]

        static LogHelper()

        {

            // Configuration must be in place before GetLogger, so the logger is created against
            // it.
            ConfigureLogger();

            _mLogger = LogManager.GetLogger("TurboGCS");

        }

        /// <summary>
        /// The aliases share the underlying values of their main levels, so WriteLog treats INFO,
        /// INF and Information exactly like Info.
        /// </summary>
        public enum LogType

        {

            Info,

            Debug,

            Trace,

            Warn,

            Error,

            Fatal,

            // The other names callers use for the same levels; Operate marks an operator's action.
            INFO = Info, INF = Info, Information = Info, Warning = Warn, ERROR = Error, Operate = 6

        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static void WriteLog(LogType logType, string msg, Exception ex = null)

        {
            // Operate (6) and every Info alias have no case of their own, so they fall to default
            // and are logged at Info.
            switch (logType)
            {
                case LogType.Debug: _mLogger.Debug(ex, msg); break;
                case LogType.Trace: _mLogger.Trace(ex, msg); break;
                case LogType.Warn: _mLogger.Warn(ex, msg); break;
                case LogType.Error: _mLogger.Error(ex, msg); break;
                case LogType.Fatal: _mLogger.Fatal(ex, msg); break;
                default: _mLogger.Info(ex, msg); break;
            }
        }

        /// <summary>
        /// A message given without a level is logged as Error.
        /// </summary>
        public static void WriteLog(string msg) => WriteLog(LogType.Error, msg);

        public static void Error(string msg) => WriteLog(LogType.Error, msg);

        /// <summary>
        /// Logs a message with its values, e.g. "testSnap {Result=True}".
        /// </summary>
        public static void WriteMsg(LogType logType, string msg, Hashtable values) =>
            WriteLog(logType, $"{msg} {{{string.Join(", ", values.Keys.Cast<object>().Select(k => $"{k}={values[k]}"))}}}");

        /// <summary>
        /// Logs the message and shows it on the host's message line.
        /// </summary>
        public static void PublishLog(LogType logType, string title, string msg)
        {
            WriteLog(logType, $"{title}: {msg}");
            Term.LogMsg($"{title}: {msg}");
        }

        public static void Log(LogType logType, string msg, string title) => PublishLog(logType, title, msg);

        /// <summary>
        /// Shared instance behind Instance(), for callers that log through an object rather than
        /// the static methods.
        /// </summary>
        private static readonly LogHelper _mInstance = new LogHelper();

        public static LogHelper Instance() => _mInstance;

        public void Log(LogType logType, string msg) => WriteLog(logType, msg);

        [MethodImpl(MethodImplOptions.NoInlining)]

        internal static void ConfigureLogger()

        {
            // A program that ships an NLog.config keeps it; otherwise the log goes to a daily
            // file under Logs beside the program.
            if (LogManager.Configuration != null)
                return;
            var config = new LoggingConfiguration();
            var file = new FileTarget("file")
            {
                FileName = "${basedir}/Logs/${shortdate}.log",
                Layout = "${longdate} ${level:uppercase=true} ${message} ${exception:format=tostring}"
            };
            // The default rule covers Debug through Fatal, so Trace messages are dropped unless an
            // NLog.config enables them.
            config.AddRule(NLog.LogLevel.Debug, NLog.LogLevel.Fatal, file);
            LogManager.Configuration = config;
        }
    }
}
