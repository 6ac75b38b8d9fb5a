/*
 * Modal dialog that reads an angle and a distance as whole numbers; the caller reads Angle and Dis
 * after ShowDialog returns true.
 */
using System.Windows;
using MahApps.Metro.Controls;

namespace Planner
{
    public partial class WinFreeLineMove
    {
        public WinFreeLineMove()
        {
            InitializeComponent();
        }

        public int Angle;
        public int Dis;

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            // The cast drops any fractional part toward zero, e.g. 12.7 becomes 12.
            Angle = (int)NumAngle.Value;
            Dis = (int) NumDis.Value;

            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
