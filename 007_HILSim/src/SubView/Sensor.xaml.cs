using System.Windows;
using HILSim.Comm;


namespace HILSim.SubView
{
    /// <summary>
    /// Sensor.xaml 的交互逻辑
    /// </summary>
    public partial class Sensor
    {
        public Sensor()
        {
            // Loads the XAML; TextXAcc and the other named boxes stay null until this runs.
            InitializeComponent();
        }
        public void Render(SimData simData)
        {
        }
    }
}
