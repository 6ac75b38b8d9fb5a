/*
 * Copies each progress report from the application's event into the status text, progress bar and
 * status label.
 */
using System.Windows.Controls;

namespace PPKSolver
{
    /// <summary>StatusBarView.xaml 的交互逻辑</summary>
    public partial class StatusBarView : UserControl
    {
        public StatusBarView()
        {
            InitializeComponent();
            ProjectApp.IoC.ProgressBarEvent += OnProcPrgEvent;
        }
        #region ========公共/私有方法===========
        private void OnProcPrgEvent(float percent, string info)
        {
            // Invoke runs the update on the control's dispatcher thread and blocks the caller
            // until it finishes, so reports raised on other threads can still set the controls.
            Dispatcher.Invoke(() =>
            {
                PrgTxt.Text = info;
                PrgBar.Value = percent;
                LabStatus.Text = "GPS数据处理：" + info;
            });
        }
        #endregion
    }
}
