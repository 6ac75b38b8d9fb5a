using System.Windows.Controls;

namespace RTKBase
{
    /// <summary>The base radio's status report and the text it sends; callable from any thread.</summary>
    public partial class StatusPanel : UserControl
    {
        public StatusPanel()
        {
            InitializeComponent();
        }

        /// <summary>Empties the panel for a new connection.</summary>
        public void RefreshStatus()
        {
            Dispatcher.Invoke(() => TxtStatus.Clear());
        }

        /// <summary>Shows the radio's status report, one line per entry.</summary>
        public void RefreshStatus(string[] status)
        {
            Dispatcher.Invoke(() => TxtStatus.Text = string.Join("\n", status));
        }

        /// <summary>Adds text the radio sent.</summary>
        public void SpAppend(string text)
        {
            Dispatcher.Invoke(() =>
            {
                TxtStatus.AppendText(text);
                TxtStatus.ScrollToEnd();
            });
        }
    }
}
