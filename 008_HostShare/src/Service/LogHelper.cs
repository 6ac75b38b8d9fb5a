using System;
using System.Runtime.CompilerServices;
using NLog.Common;
using NLog.Config;
using NLog.Targets;
using NLog;

namespace HostShare.Service
{
    public static class LogHelper
    {
        private static Logger _mLogger;

        [MethodImpl(MethodImplOptions.NoInlining)]

        static LogHelper()

        {

            // Configuration runs before the logger is fetched so the logger uses the configured
            // targets; the static constructor does this once, before first use.
            ConfigureLogger();

            _mLogger = LogManager.GetCurrentClassLogger();

        }

        public enum LogType

        {

            Info,

            Debug,

            Trace,

            Warn,

            Error,

            Fatal

        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static void WriteLog(LogType logType, string msg, Exception ex = null)

        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        internal static void ConfigureLogger()

        {

        }
    }
}
