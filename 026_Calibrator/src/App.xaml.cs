using System.Windows;

namespace Calibrator
{
  public partial class App : Application
  {
  }
}
