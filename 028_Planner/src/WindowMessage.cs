using HostShare.GUI;

namespace Planner
{
    /// <summary>
    /// A message box with a caption, shown through the host's InfoBox.
    /// </summary>
    public static class WindowMessage
    {
        public static void ShowMessage(string caption, string text) => InfoBox.Info(text, caption);
    }
}
