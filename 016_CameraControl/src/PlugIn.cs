using System.Windows.Controls;
using System.Windows.Media.Imaging;
using HostShare.Service;

namespace CameraControl
{
  /// <summary>
  /// Lists the camera control under the host's Tools menu (no panel, so Ctrl is null); the host
  /// opens CameraControl.MainWindow from it.
  /// </summary>
  public class PlugIn : IPlugIn
  {
    public string Title => "摄影仓控制";
    public BitmapImage Logo => null;
    public string HotKey => null;
    public UserControl Ctrl => null;
    public bool NeedAdmin => false;
    public object Tag { get; set; }
  }
}
