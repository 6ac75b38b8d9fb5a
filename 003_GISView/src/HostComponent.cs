using HostShare.Service;

namespace GISView
{
    /// <summary>
    /// Settings and log of the map panel's data pages.
    /// </summary>
    public static class HostComponent
    {
        /// <summary>
        /// Points of a track closer than this (m) to the last kept one are not exported.
        /// </summary>
        public static double DeltaDist { get; set; } = 1.0;

        public static void LogMessage(string msg, LogHelper.LogType type = LogHelper.LogType.Info) => LogHelper.WriteLog(type, msg);

        public static void LogMessageFormat(string format, params object[] args) => LogMessage(string.Format(format, args));

        public static void LogErrorFormat(string format, params object[] args) => LogMessage(string.Format(format, args), LogHelper.LogType.Error);
    }
}
