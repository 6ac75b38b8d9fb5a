using HostShare.Service;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace HILSim
{
    public class PlugIn : IPlugIn
    {
        public string Title { get; }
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
