using System.Windows.Controls;
using System.Windows.Media.Imaging;
using HostShare.Service;

namespace Authorization
{
    /// <summary>
    /// Lists the licence tool under the host's Tools menu (no panel, so Ctrl is null); the host
    /// opens Authorization.MainWindow from it.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        public string Title => "授权工具";
        public BitmapImage Logo => null;
        public string HotKey => null;
        public UserControl Ctrl => null;
        public bool NeedAdmin => false;
        public object Tag { get; set; }
    }
}
