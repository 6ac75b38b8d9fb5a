using System.Windows.Threading;
using Component.Share;
using System.Windows;

namespace RTView
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Empty startup and exit handlers; nothing is set up or torn down here.
        /// </summary>
        private void OnAppStartup(object sender, StartupEventArgs e)
        {
        }

        private void OnAppExit(object sender, ExitEventArgs e)
        {
        }
    }
}
