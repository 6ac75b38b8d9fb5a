using Component.UAV;
using HostShare.Service;

namespace Firmware
{
    /// <summary>
    /// The log of what the parameter editor did on the flight controller.
    /// </summary>
    public static class CommandLogHelper
    {
        /// <summary>
        /// Writes the text with its outcome (a MsgStatus): a success as information, any other as
        /// an error.
        /// </summary>
        public static void RecordTransactLog(string text, byte status) =>
            LogHelper.WriteLog(status == (byte)MsgStatus.MST_SUCCESS ? LogHelper.LogType.Info : LogHelper.LogType.Error, $"{text} ({(MsgStatus)status})");
    }
}
