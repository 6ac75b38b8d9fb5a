using NLog;

namespace Component.Share
{
    /// <summary>
    /// The library's trace output, written through NLog.
    /// </summary>
    internal static class LogHelper
    {
        private static readonly Logger Logger = LogManager.GetLogger("Component.Share");

        public static void Trace(LogLevel level, string msg)
        {
            Logger.Log(level, msg);
        }
    }
}
