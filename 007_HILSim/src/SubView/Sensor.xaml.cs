/*
 * Shows the sensor values held in SimData as text: three-axis acceleration and gyro readings to
 * three decimals, and SPress and DPress to one.
 */
using System.Windows;


namespace HILSim.SubView
{
    /// <summary>
    /// Sensor.xaml 的交互逻辑
    /// </summary>
    public partial class Sensor
    {
        public Sensor()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each call replaces the text with the current values; Attitude shows the same gyro values
        /// to two decimals.
        /// </summary>
        public void Render(SimData simData)
        {
            TextXAcc.Text = $"{simData.AccelX:F3}";
            TextYAcc.Text = $"{simData.AccelY:F3}";
            TextZAcc.Text = $"{simData.AccelZ:F3}";
            TextXGyro.Text = $"{simData.GyroX:F3}";
            TextYGyro.Text = $"{simData.GyroY:F3}";
            TextZGyro.Text = $"{simData.GyroZ:F3}";
            TextSPressure.Text = $"{simData.SPress:F1}";
            TextDPressure.Text = $"{simData.DPress:F1}";
        }
    }
}
