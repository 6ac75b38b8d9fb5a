using System.Windows;
using HILSim.Comm;
using System.Windows.Controls;


namespace HILSim.SubView
{
    /// <summary>
    /// Channel.xaml 的交互逻辑
    /// </summary>
    public partial class Channel
    {
        public Channel()
        {
            // Loads the XAML; sliders Ch1 to Ch4 and CkOverride stay null until this runs.
            InitializeComponent();
        }
        internal void Render(SimData simData)
        {
        }
    }
}
