using System.Windows.Threading;
using Component.Share;
using System.Windows;
using HostShare.UAV;

namespace RTView
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Run on its own, the panel works on the fleet the host would load.
        /// </summary>
        private void OnAppStartup(object sender, StartupEventArgs e)
        {
            UAVAdmin.Init();
        }

        private void OnAppExit(object sender, ExitEventArgs e)
        {
            UAVAdmin.DeInit(false);
        }
    }
}
