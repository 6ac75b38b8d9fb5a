/*
 * Modal dialog that asks for an insertion point ID and a distance; the caller reads StartIndex and
 * Dis after ShowDialog returns true.
 */
using System;
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;

namespace Planner
{
    public partial class WinFreeLineAdd
    {
        public WinFreeLineAdd(int count)
        {
            InitializeComponent();

            // Offers IDs 1 to count-1, e.g. count 5 gives 1, 2, 3, 4; count 1 gives an empty list,
            // and count 0 makes Enumerable.Range throw.
            CbxNo.ItemsSource = Enumerable.Range(1, count - 1);
        }

        public int StartIndex;
        public double Dis;

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            if (CbxNo.SelectedItem == null)
            {
                MessageBox.Show("未选择插入点ID！");
                return;
            }

            StartIndex = (int)CbxNo.SelectedItem;
            // An empty distance box gives 0.
            Dis = NumDis.Value.GetValueOrDefault();

            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            Close();
        }
    }
}
