using System.Collections.Generic;
using HostShare.Service;

namespace RTKBase
{
    /// <summary>The log of the current connection, also written to the suite's log (HostShare LogHelper).</summary>
    public class Logger
    {
        public static Logger Instance { get; } = new Logger();

        private readonly List<string> _mLines = new List<string>();

        /// <summary>The entries since the last ClearAll, as "code text".</summary>
        public IReadOnlyList<string> Lines => _mLines;

        public void Log(LogCode code, string text)
        {
            lock (_mLines)
                _mLines.Add($"{code} {text}");
            LogHelper.WriteLog(code == LogCode.NTRIPConnected || code == LogCode.NTRIPDisconnected ? LogHelper.LogType.Info : LogHelper.LogType.Warn, $"[RTKBase] {code} {text}");
        }

        /// <summary>Starts a new connection's log.</summary>
        public void ClearAll()
        {
            lock (_mLines)
                _mLines.Clear();
        }
    }
}
