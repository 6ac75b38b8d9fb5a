/*
 * Shows the starting state held in SimData as text: home longitude and latitude to seven decimals,
 * and initial X, Y and Z position to two.
 */
using System.Windows;


namespace HILSim.SubView
{
    /// <summary>
    /// InitState.xaml 的交互逻辑
    /// </summary>
    public partial class InitState
    {
        public InitState()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each call overwrites the five fields from simData and never writes back to it.
        /// </summary>
        internal void Render(SimData simData)
        {
            TextHomeLng.Text = $"{simData.HomeLng:F7}";
            TextHomeLat.Text = $"{simData.HomeLat:F7}";
            TextInitPosX.Text = $"{simData.InitPosX:F2}";
            TextInitPosY.Text = $"{simData.InitPosY:F2}";
            TextInitPosZ.Text = $"{simData.InitPosZ:F2}";
        }
    }
}
