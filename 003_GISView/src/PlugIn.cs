using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Component.Share.Language;
using HostShare.Service;

namespace GISView
{
    /// <summary>
    /// Docks the map panel into the host's centre panel (matched by its title).
    /// </summary>
    public class PlugIn : IPlugIn
    {
        public string Title => TR.Str("GISView.Text");
        public BitmapImage Logo => null;
        public string HotKey => null;
        public UserControl Ctrl { get; } = new MapPanelControl();
        public bool NeedAdmin => false;
        public object Tag { get; set; }
    }
}
