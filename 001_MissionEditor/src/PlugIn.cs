using System.Windows.Controls;
using System.Windows.Media.Imaging;
using HostShare.Service;

namespace MissionEditor
{
    /// <summary>
    /// Lists the mission editor under the host's Tools menu (no panel, so Ctrl is null); the host
    /// opens MissionEditor.MainWindow from it.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        public string Title => "Mission Editor";
        public BitmapImage Logo => null;
        public string HotKey => null;
        public UserControl Ctrl => null;
        public bool NeedAdmin => false;
        public object Tag { get; set; }
    }
}
