using Calibrator;
using System.Xaml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using HostShare.Service;

namespace Calibrator
{
  /// <summary>
  /// Listed under the host's Tools menu (no panel), which opens Calibrator.MainWindow.
  /// </summary>
  public class PlugIn : IPlugIn
  {
    public string Title { get { return "校准"; } }
    public BitmapImage Logo { get { return null; } }
    public string HotKey { get { return null; } }
    public UserControl Ctrl { get { return null; } }
    /// <summary>
    /// Always reports that administrator rights are needed; the property has no setter to change
    /// this.
    /// </summary>
    public bool NeedAdmin { get { return true; } }
    public object Tag { get { return null; } set { } }

  }
}
