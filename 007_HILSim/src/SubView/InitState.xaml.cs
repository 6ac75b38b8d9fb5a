using System.Windows;
using HILSim.Comm;


namespace HILSim.SubView
{
    /// <summary>
    /// InitState.xaml 的交互逻辑
    /// </summary>
    public partial class InitState
    {
        public InitState()
        {
            // Loads the XAML; TextHomeLng and the other named boxes stay null until this runs.
            InitializeComponent();
        }
        internal void Render(SimData simData)
        {
        }
    }
}
