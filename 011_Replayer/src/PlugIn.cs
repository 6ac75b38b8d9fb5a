using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Component.Share.Language;
using HostShare.Service;

namespace Replayer
{
    /// <summary>
    /// Lists the replayer under the host's Tools menu; the host opens Replayer.MainWindow from it.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        public string Title => TR.Str("Replayer.Text");
        public BitmapImage Logo => null;
        public string HotKey => null;
        public UserControl Ctrl => null;
        public bool NeedAdmin => false;
        public object Tag { get; set; }
    }
}
