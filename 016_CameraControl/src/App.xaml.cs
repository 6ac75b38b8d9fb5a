using System.Windows;

namespace CameraControl
{
  public partial class App : Application
  {
  }
}
