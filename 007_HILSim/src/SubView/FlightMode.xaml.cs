using HILSim.Comm;
using System.Windows;
using System.Windows.Controls;


namespace HILSim.SubView
{
    /// <summary>
    /// FlightMode.xaml 的交互逻辑
    /// </summary>
    public partial class FlightMode
    {
        public FlightMode()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles Click for all three buttons; their shared GroupName keeps only one checked.
        /// </summary>
        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
