using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Component.Share.Language;
using HostShare.Service;

namespace Firmware
{
    /// <summary>
    /// Lists the firmware update under the host's Tools menu (no panel, so Ctrl is null); the host
    /// starts Firmware.exe from it.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        public string Title => TR.Str("Firmware.Text");
        public BitmapImage Logo => null;
        public string HotKey => null;
        public UserControl Ctrl => null;
        public bool NeedAdmin => true;
        public object Tag { get; set; }
    }
}
