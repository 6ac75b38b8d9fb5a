/*
 * A confirmation dialog that fills its notice texts with UpdateHelper.VtolCur and VtolLowest once
 * loaded, and closes with a true result only when both check boxes are ticked.
 */
using System.Windows;

namespace Updater
{
    /// <summary>
    /// Logica di interazione per WinConfirm.xaml
    /// </summary>
    public partial class WinConfirm
    {
        public WinConfirm()
        {
            InitializeComponent();

            Loaded += (e, s) =>
            {
                TextTip.Text =
                    "本次更新，针对的是固定翼（lorriRo V10），如果您已经升级了固定翼的" + UpdateHelper.VtolCur +
                    "版本固件及参数，不必重复升级，只需升级航测助手即可。多旋翼用户可以忽略以下内容，直接勾选并升级：";
                TextCk2.Text = "本次更新后，固定翼" + UpdateHelper.VtolLowest +
                               "版及以前的固件将不能联机。请固定翼用户先下载飞控固件、参数和升级说明，并执行固件/参数升级。";
            };
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so only an explicit unchecked state blocks; setting
            // DialogResult below also closes the dialog.
            if (CheckNoFlight.IsChecked == false)
            {
                InfoBox.Warn("请确保您的飞机不在飞行中！");
                return;
            }

            if (CheckAcknowledge.IsChecked == false)
            {
                InfoBox.Warn("请确认您已知晓此提示的全部内容！");
                return;
            }

            DialogResult = true;
        }
    }
}
