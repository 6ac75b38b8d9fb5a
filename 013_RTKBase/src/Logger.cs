using HostShare.Service;

namespace RTKBase
{
    /// <summary>The log of the current connection, written to the suite's log (HostShare LogHelper).</summary>
    public class Logger
    {
        public static Logger Instance { get; } = new Logger();

        public void Log(LogCode code, string text)
        {
            LogHelper.WriteLog(code == LogCode.NTRIPConnected || code == LogCode.NTRIPDisconnected ? LogHelper.LogType.Info : LogHelper.LogType.Warn, $"[RTKBase] {code} {text}");
        }

        /// <summary>Starts a new connection's log; the suite's log keeps what was written before.</summary>
        public void ClearAll()
        {
        }
    }
}
