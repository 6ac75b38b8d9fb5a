/*
 * Shows the velocity values held in SimData as two-decimal text: N, E and U speed, ground speed,
 * three wind components and airspeed.
 */
using System.Windows;


namespace HILSim.SubView
{
    /// <summary>
    /// Velocity.xaml 的交互逻辑
    /// </summary>
    public partial class Velocity
    {
        public Velocity()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only reads simData and never writes back, unlike Channel, whose Render can change
        /// OutputCh when override is on.
        /// </summary>
        public void Render(SimData simData)
        {
            TextVelN.Text = $"{simData.SpeedN:F2}";
            TextVelE.Text = $"{simData.SpeedE:F2}";
            TextVelU.Text = $"{simData.SpeedU:F2}";
            TextGrdSpd.Text = $"{simData.GrdSpeed:F2}";
            TextWindVelX.Text = $"{simData.WindVelX:F2}";
            TextWindVelY.Text = $"{simData.WindVelY:F2}";
            TextWindVelZ.Text = $"{simData.WindVelZ:F2}";
            TextAirSpd.Text = $"{simData.Airspeed:F2}";
        }
    }
}
