using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Component.Share.Language;
using HostShare.Service;

namespace RTView
{
    /// <summary>
    /// Docks the live telemetry panel into the host's right-top panel (matched by its title).
    /// </summary>
    public class PlugIn : IPlugIn
    {
        public string Title => TR.Str("RTView.Text");
        public BitmapImage Logo => null;
        public string HotKey => null;
        public UserControl Ctrl { get; } = new RTViewCtrl();
        public bool NeedAdmin => false;
        public object Tag { get; set; }
    }
}
