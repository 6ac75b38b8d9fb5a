using NLog;

namespace Component.Sharemem
{
    /// <summary>
    /// The adapters' trace output, written through NLog.
    /// </summary>
    internal static class LogKit
    {
        private static readonly Logger Logger = LogManager.GetLogger("Component.Comm");

        public static void Log(string msg)
        {
            Logger.Debug(msg);
        }
    }
}
