using System.Windows;

namespace HILSim
{
  public partial class App : Application
  {
  }
}
