using System.Windows;
using HILSim.Comm;


namespace HILSim.SubView
{
    /// <summary>
    /// Position.xaml 的交互逻辑
    /// </summary>
    public partial class Position
    {
        public Position()
        {
            // Loads the XAML; TextLng and the other named boxes stay null until this runs.
            InitializeComponent();
        }
        internal void Render(SimData simData)
        {
        }
    }
}
