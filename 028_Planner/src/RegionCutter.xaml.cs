/*
 * A modal dialog that reports how it was closed and which cut mode is chosen. InfoBoxResult starts
 * as None. It becomes OK or Cancel only through the two buttons, so closing the window any other
 * way leaves None. IsGridMode starts true and follows the GridCut radio button whenever
 * CutterModeClick runs, and ChangeModeEvent tells listeners at once. DoSetCutter and ShowOption
 * let the caller preset the radio buttons and hide them before the dialog is shown.
 */
using MahApps.Metro.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using HostShare.GUI;

namespace Planner
{
    /// <summary>
    /// RegionCutter.xaml 的交互逻辑
    /// </summary>
    public partial class RegionCutter : MetroWindow
    {
        #region Public
        /// <summary>
        /// 结果
        /// </summary>
        public InfoBoxResult InfoBoxResult { get; private set; } = InfoBoxResult.None;

        /// <summary>
        /// 是否网格模式
        /// </summary>
        public bool IsGridMode { get; private set; } = true;
        #endregion

        #region Constructors

        public RegionCutter()
        {
            InitializeComponent();
        }
        #endregion

        #region Events

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // The result is set before Close so that a caller reading InfoBoxResult after the
            // window closes sees OK.
            InfoBoxResult = InfoBoxResult.OK;
            CloseForm();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            InfoBoxResult = InfoBoxResult.Cancel;
            CloseForm();
        }

        private void CloseForm()
        {
            Close();
        }

        private void CutterModeClick(object sender, RoutedEventArgs e)
        {
            // Reads the radio button instead of toggling, so repeated clicks on the same option
            // keep the value steady; a null IsChecked counts as manual mode.
            IsGridMode = GridCut.IsChecked == true;
            ChangeModeEvent?.Invoke(this, IsGridMode);
        }
        #endregion

        #region Function
        /// <summary>
        /// 设置切割模式
        /// </summary>
        /// <param name="isGridCut">格网切割模式</param>
        public void DoSetCutter(bool isGridCut)
        {
            // Checks one radio of the pair; the other is expected to clear through its group, so
            // IsGridMode is refreshed only when CutterModeClick runs.
            if (isGridCut)
                GridCut.IsChecked = true;
            else
                ManualCut.IsChecked = true;
        }

        /// <summary>
        /// 显示选项
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowOption(bool isShow)
        {
            // Both radio buttons are hidden or shown together, and the tip text is looked up with
            // the negated flag.
            GridCut.Visibility = ManualCut.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
            LabTip.Text = HostShare.T.GetResStr("@Resources.RegionCutter.Ctrl", !isShow);
        }
        #endregion

        #region Callback
        protected override void OnClosing(CancelEventArgs e)
        {
        }
        #endregion

        #region Event
        public delegate void BtnClickHandle(object sender, object e);
        public event BtnClickHandle BtnClickEvent;

        //切割模式选择
        public delegate void ChangeModeHandle(object sender, bool isGridMode);
        /// <summary>
        /// Raised with the new mode each time a cut-mode radio is clicked.
        /// </summary>
        public event ChangeModeHandle ChangeModeEvent;
        #endregion
    }
}
