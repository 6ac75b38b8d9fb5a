using System.Windows;
using Component.Share;
using HostShare.UAV;


namespace Insight
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            // Run on its own, the inspector works on the fleet the host would load.
            UAVAdmin.Init();
        }

        /// <summary>
        /// Wired to Exit in App.xaml, so TPApi closes when the application shuts down.
        /// </summary>
        private void App_OnExit(object sender, ExitEventArgs e)
        {
            TPApi.Close();
        }
    }
}
