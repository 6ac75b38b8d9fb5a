using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Component.Share.Language;
using HostShare.Service;

namespace Insight
{
    /// <summary>
    /// Lists the field inspector under the host's Tools menu; the host opens Insight.MainWindow from it.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        public string Title => TR.Str("Insight.Text");
        public BitmapImage Logo => null;
        public string HotKey => null;
        public UserControl Ctrl => null;
        public bool NeedAdmin => true;
        public object Tag { get; set; }
    }
}
