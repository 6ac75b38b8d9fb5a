/*
 * Shows the current position held in SimData as text: longitude, latitude, altitude, heading, AGL
 * and local X, Y and Z position.
 */
using System.Windows;


namespace HILSim.SubView
{
    /// <summary>
    /// Position.xaml 的交互逻辑
    /// </summary>
    public partial class Position
    {
        public Position()
        {
            InitializeComponent();
        }
        internal void Render(SimData simData)
        {
            // Longitude and latitude get seven decimals, heading one, and altitude, AGL and local
            // position two.
            TextLng.Text = $"{simData.Lng:F7}";
            TextLat.Text = $"{simData.Lat:F7}";
            TextAlt.Text = $"{simData.Alt:F2}";
            TextHeading.Text = $"{simData.Hdg:F1}";
            TextAGL.Text = $"{simData.AGL:F2}";
            TextPosX.Text = $"{simData.PosX:F2}";
            TextPosY.Text = $"{simData.PosY:F2}";
            TextPosZ.Text = $"{simData.PosZ:F2}";
        }
    }
}
