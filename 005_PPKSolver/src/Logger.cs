using HostShare.Service;

namespace PPKSolver
{
    /// <summary>The solver's log, written through the suite's log (HostShare LogHelper) as "[source] text".</summary>
    public static class Logger
    {
        public static void Info(string source, string text) => LogHelper.WriteLog(LogHelper.LogType.Info, $"[{source}] {text}");

        public static void Warn(string source, string text) => LogHelper.WriteLog(LogHelper.LogType.Warn, $"[{source}] {text}");

        public static void Error(string source, string text) => LogHelper.WriteLog(LogHelper.LogType.Error, $"[{source}] {text}");

        public static void Error(string text) => LogHelper.WriteLog(LogHelper.LogType.Error, text);
    }
}
