using System.Windows;

namespace Replayer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Wired from the Startup and Exit attributes in App.xaml; both bodies are empty.
        /// </summary>
        private void App_OnStartup(object sender, StartupEventArgs e)
        {}

        private void App_OnExit(object sender, ExitEventArgs e)
        {
        }
    }
}
