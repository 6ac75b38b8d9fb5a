/*
 * Modal dialog that reads an altitude and a time; the caller reads Alt and Time after ShowDialog
 * returns true.
 */
using System.Windows;
using MahApps.Metro.Controls;

namespace Planner
{
    public partial class WinFreeLineSetAll
    {
        public WinFreeLineSetAll()
        {
            InitializeComponent();
            
            // The altitude limits are set here in the constructor, so they are already in place
            // when OnLoaded assigns the starting value.
            NumAlt.Minimum = cfg.WayPtMin;
            NumAlt.Maximum = cfg.WayPtMax;
        }

        public double Alt;
        public double Time;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each opening starts from a time of 8.8 and the configured altitude, not from earlier
            // Alt or Time values.
            NumTime.Value = 8.8;
            NumAlt.Value = cfg.Altitude;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            // An empty box gives 0.
            Alt = NumAlt.Value.GetValueOrDefault();
            Time = NumTime.Value.GetValueOrDefault();

            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
