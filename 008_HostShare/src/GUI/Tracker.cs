/*
 * Writes a transfer state as one trace line in the log.
 */
using Component.UAV;
using HostShare.Service;

namespace HostShare.GUI
{
    /// <summary>
    /// 传输过程记录到日志
    /// </summary>
    public static class Tracker
    {
        public static void WriteTrace(TransState state)
        {
            // Sent 512 of 2048 bytes at 12.345 kB/s in 3.21 s is logged as "512/2048 bytes,
            // 12.35kB/s, cost 3.2s".
            LogHelper.WriteLog(LogHelper.LogType.Trace,
                $"{state.Type} {state.Event} {state.State}: {state.SendBytes}/{state.Bytes} bytes, {state.Speed:0.00}kB/s, cost {state.Cost:0.0}s");
        }
    }
}
