using System.Windows;

namespace CCIndex
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Startup opens the main window; Exit is wired in App.xaml and does nothing.
        /// </summary>
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            new MainWindow().Show();
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
        }
    }
}
