using Component.UAV;
using HostShare.GUI;
using HostShare.Service;
using HostShare.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// The wizard's host: its events (EvtCenter), the selected aircraft, its log and the prompts
    /// it shows on the map.
    /// </summary>
    public static class HostWizard
    {
        public static WizardEvtCenter EvtCenter { get; } = new WizardEvtCenter();

        public static UAVItem SelUAV => UAVAdmin.CurUav;

        public static WizardMessage MessageWnd { get; } = new WizardMessage();

        public static void LogMsg(string msg) => LogHelper.WriteLog(LogHelper.LogType.Info, msg);

        public static void PopMsg(MsgType type, string msg)
        {
            if (type == MsgType.Warn)
                InfoBox.Warn(msg);
            else
                InfoBox.Info(msg);
        }

        /// <summary>
        /// A prompt on the map, while the message window is shown.
        /// </summary>
        public static void showText(string text, string title)
        {
            if (MessageWnd.IsShowed)
                GisView.MyGisView?.Map.ShowLableDescription($"{title}: {text}");
        }
    }
}
