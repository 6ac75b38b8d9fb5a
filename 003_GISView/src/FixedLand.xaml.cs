/*
 * A dialog where the user picks a landing option with two radio buttons, then confirms; setting
 * DialogResult ends ShowDialog, and the caller reads IsLandHome afterwards.
 */
using Component.Survey;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;


namespace GISView
{
    /// <summary>
    /// FixedLand.xaml 的交互逻辑
    /// </summary>
    public partial class FixedLand : MetroWindow
    {
        /// <summary>
        /// True when the takeoff-point option is chosen, false for the custom option.
        /// </summary>
        public bool IsLandHome { get; set; } = true;
        public bool IsEnable { get; set; } = true;
        public bool IsWindowsClosed { get; set; } = true;
       
        public FixedLand()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shares the same confirm logic as BtnDisEnable.
        /// </summary>
        private void BtnEnable(object sender, RoutedEventArgs e)
        {
            BtnDisEnable(sender, e);
        }

        private void BtnDisEnable(object sender, RoutedEventArgs e)
        {
            // If neither button is checked, IsLandHome keeps its previous value, which starts as
            // true.
            if ((bool)RadFixedLand.IsChecked)
            {//起飞点
                IsLandHome = true;
            }
            else if ((bool)RadCustom.IsChecked)
            {//自定义
                IsLandHome = false;
            }

            this.DialogResult = true;

        }
    }
}
