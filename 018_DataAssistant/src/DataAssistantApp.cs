using System.Windows;

namespace DataAssistant
{
    /// <summary>
    /// The app the child process runs for the host: its entry DataAssistant.Main opens the main
    /// window, and closing that window ends the program.
    /// </summary>
    public class DataAssistantApp
    {
        public void Main()
        {
            var window = new MainWindow();
            window.Closed += (sender, e) => Application.Current.Shutdown();
            window.Show();
        }
    }
}
