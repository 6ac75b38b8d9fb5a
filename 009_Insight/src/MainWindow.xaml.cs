using MahApps.Metro.Controls;

namespace Insight
{
    /// <summary>
    /// The field inspector: the tool panel, the watch line, the field grid and the chart.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
