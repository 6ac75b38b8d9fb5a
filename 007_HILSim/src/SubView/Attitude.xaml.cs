using System.Windows;
using HILSim.Comm;


namespace HILSim.SubView
{
    /// <summary>
    /// Attitude.xaml 的交互逻辑
    /// </summary>
    public partial class Attitude
    {
        public Attitude()
        {
            // Loads the XAML; TextRoll and the other named boxes stay null until this runs.
            InitializeComponent();
        }
        public void Render(SimData simData)
        {
        }
    }
}
