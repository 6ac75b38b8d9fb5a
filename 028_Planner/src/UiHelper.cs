using HostShare.GUI;

namespace Planner
{
    /// <summary>
    /// Message boxes of the planner, shown through the host's InfoBox.
    /// </summary>
    public static class UiHelper
    {
        public static void ShowMessageBox(string text) => InfoBox.Info(text, "提示");

        public static void ShowWarning(string text) => InfoBox.Warn(text, "警告");
    }
}
