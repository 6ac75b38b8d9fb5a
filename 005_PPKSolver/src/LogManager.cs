using HostShare.Service;

namespace PPKSolver
{
    /// <summary>The user-action log, written through the suite's log (HostShare LogHelper).</summary>
    public static class LogManager
    {
        /// <summary>Kind of log: an action of the user.</summary>
        public const int LOG_USER = 1;

        /// <summary>Level: information.</summary>
        public const int INFORM = 0;

        public static void AddLog(int kind, int level, string text)
        {
            LogHelper.WriteLog(level == INFORM ? LogHelper.LogType.Info : LogHelper.LogType.Warn, kind == LOG_USER ? "[用户] " + text : text);
        }
    }
}
