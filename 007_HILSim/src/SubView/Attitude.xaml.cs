using System.Windows;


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
            // Angles come in radians; shown in degrees, with the rate of each axis beside it.
            TextRoll.Text = $"{simData.Roll * 180 / System.Math.PI:F2}";
            TextPitch.Text = $"{simData.Pitch * 180 / System.Math.PI:F2}";
            TextYaw.Text = $"{simData.Yaw * 180 / System.Math.PI:F2}";
            TextRollDot.Text = $"{simData.GyroX:F2}";
            TextPitchDot.Text = $"{simData.GyroY:F2}";
            TextYawDot.Text = $"{simData.GyroZ:F2}";
        }
    }
}
