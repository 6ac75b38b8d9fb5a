using System.Windows;

namespace CCIndex
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Startup and Exit are wired in App.xaml and do nothing.
        /// </summary>
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
        }
    }
}
