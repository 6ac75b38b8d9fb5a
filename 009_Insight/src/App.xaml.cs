using System.Windows;
using Component.Share;


namespace Insight
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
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
