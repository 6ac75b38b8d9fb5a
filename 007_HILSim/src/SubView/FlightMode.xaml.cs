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
            if (SimData != null) SimData.FlightMode = byte.Parse($"{((RadioButton)sender).Content}");
        }

        /// <summary>
        /// The data whose flight mode the buttons set.
        /// </summary>
        internal SimData SimData { get; set; }
    }
}
