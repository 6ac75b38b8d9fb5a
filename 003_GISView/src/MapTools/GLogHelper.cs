using HostShare.Service;

namespace GISView.MapTools
{
    /// <summary>
    /// The map tools' log: LogU for the operator (published), LogD for debugging.
    /// </summary>
    public static class GLogHelper
    {
        public static void LogU(string title, string msg, LogHelper.LogType type = LogHelper.LogType.Info) =>
            LogHelper.PublishLog(type, title, msg);

        public static void LogD(string title, string msg) => LogHelper.WriteLog(LogHelper.LogType.Debug, $"{title}: {msg}");
    }
}
