using HostShare.Service;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace HILSim
{
    /// <summary>
    /// Listed under the host's Tools menu (no panel), which opens HILSim.MainWindow.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        public string Title { get; } = "半物理仿真";
        public BitmapImage Logo { get; }
        public string HotKey { get; }
        public UserControl Ctrl { get; }
        /// <summary>
        /// The host is told that this plug-in needs administrator rights.
        /// </summary>
        public bool NeedAdmin { get; } = true;
        public object Tag { get; set; }
    }
}
