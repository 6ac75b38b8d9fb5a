/*
 * Routes messages by LogType to the matching level of one named NLog logger, created once in the
 * static constructor and shared by every caller.
 */
using System;
using NLog;

namespace Updater
{
    public static class LogHelper
    {
        public enum LogType
        {
            Info,

            Debug,

            Trace,

            Warn,

            Error,

            Fatal,
        }

        private static Logger _mLogger;

        static LogHelper()
        {
            _mLogger = LogManager.GetLogger("TurboGCS");
        }

        public static void WriteLog(LogType logType, string msg, Exception ex = null)
        {
            // A LogType value outside the six members matches no case, and the message is dropped.
            switch (logType)
            {
                case LogType.Info:
                    _mLogger.Info(msg);
                    break;
                case LogType.Debug:
                    _mLogger.Debug(msg);
                    break;
                case LogType.Trace:
                    _mLogger.Trace(msg);
                    break;
                case LogType.Warn:
                    _mLogger.Warn(msg);
                    break;
                case LogType.Error:
                    // Only the Error and Fatal levels forward the optional exception, which
                    // defaults to null; the other levels ignore it.
                    _mLogger.Error(ex, msg);
                    break;
                case LogType.Fatal:
                    _mLogger.Fatal(ex, msg);
                    break;
            }
        }
    }
}
