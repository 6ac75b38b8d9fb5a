using System.Windows;
using HILSim.Comm;


namespace HILSim.SubView
{
    /// <summary>
    /// Velocity.xaml 的交互逻辑
    /// </summary>
    public partial class Velocity
    {
        public Velocity()
        {
            // Loads the XAML; TextVelN and the other named boxes stay null until this runs.
            InitializeComponent();
        }
        public void Render(SimData simData)
        {
        }
    }
}
