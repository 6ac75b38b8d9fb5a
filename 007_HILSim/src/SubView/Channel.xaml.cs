using System.Windows;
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
            // With Override checked the sliders set the outputs sent to the simulator; otherwise
            // they show the autopilot's outputs (PWM, 1000-2000 us).
            simData.OutputOverride = CkOverride.IsChecked == true;
            var sliders = new[] { Ch1, Ch2, Ch3, Ch4 };
            if (simData.OutputCh == null) return;
            for (var i = 0; i < sliders.Length && i < simData.OutputCh.Length; i++)
            {
                sliders[i].Minimum = 1000;
                sliders[i].Maximum = 2000;
                if (simData.OutputOverride) simData.OutputCh[i] = (int)sliders[i].Value;
                else sliders[i].Value = simData.OutputCh[i];
            }
        }
    }
}
