/*
 * Modal dialog for a distance and a split distance; the caller sets Distance and SplitDis before
 * showing it and reads them back after ShowDialog returns true.
 */
using System;
using System.Windows;
using MahApps.Metro.Controls;

namespace Planner
{
    public partial class WinFreeLineSetting
    {
        public WinFreeLineSetting()
        {
            InitializeComponent();
        }

        public double Distance;
        public double SplitDis;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The starting distance is clamped to 5–500, e.g. 800 shows as 500 and 2 as 5. The
            // maximum is then raised to 2000, so the user can still enter more.
            NumDis.Value = Math.Max(5, Math.Min(Distance, 500));
            NumDis.Maximum = 2000;
            NumSplitDis.Value = SplitDis;
            NumSplitDis.Maximum = 1000;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            Distance = NumDis.Value.GetValueOrDefault();
            SplitDis = NumSplitDis.Value.GetValueOrDefault();

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// On cancel, Distance and SplitDis keep the values the caller set.
        /// </summary>
        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
