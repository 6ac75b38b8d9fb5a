using Component.UAV;
using HostShare.Service;

namespace GISView
{
    /// <summary>
    /// A transaction's progress for the log: its last step text (or its error) and the log level
    /// that fits its status.
    /// </summary>
    public class TransactProgress
    {
        public TransactProgress(TransactBase trans)
        {
            LastInfo = string.IsNullOrEmpty(trans.RspError) ? $"{trans.Name}: {trans.StepInfo}" : $"{trans.Name}: {trans.RspError}";
            LogType = trans.CurStatus == Component.UAV.Status.RspErr || trans.CurStatus == Component.UAV.Status.Timeout ? LogHelper.LogType.Error : LogHelper.LogType.Info;
        }

        public TransactProgress(string info)
        {
            LastInfo = info;
            LogType = LogHelper.LogType.Info;
        }

        public string LastInfo { get; }

        public LogHelper.LogType LogType { get; }
    }
}
