using System.Windows.Controls;
using System.Windows.Media.Imaging;
using HostShare.Service;

namespace SettingEditor
{
    /// <summary>
    /// Lists the parameter editor under the host's Tools menu (no panel); the host opens
    /// SettingEditor.MainWindow from it.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        public string Title => "参数设置";
        public BitmapImage Logo => null;
        public string HotKey => null;
        public UserControl Ctrl => null;
        public bool NeedAdmin => false;
        public object Tag { get; set; }
    }
}
