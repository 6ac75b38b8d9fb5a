/*
 * A test-shot page that starts the gimbal camera and shows its progress. A DispatcherTimer polls
 * GL.UAV.GimbalCam.SnapStatue once per second and updates the status and shot-count text. It stops
 * itself once the status reaches End, TakeSnapFail or NotConnect. Init resets the count and starts
 * polling. The snap button restarts a run and copies the camera's interval into the snap-interval
 * page. Results go to the operate log under "testSnap".
 */
using System.Windows.Controls;
using System.Windows.Threading;
using Component.UAV;
using System;
using System.Windows;
using System.Collections;
using HostShare.Service;

namespace GISView.Wizard
{
    /// <summary>
    /// CameraCheck.xaml 的交互逻辑
    /// </summary>
    public partial class CameraCheck : UserControl
    {
        /// <summary>
        /// Created once in the first Init call and reused afterwards, so the Tick handler is
        /// attached only once however often Init runs.
        /// </summary>
        public DispatcherTimer RefreshTmr;
        public CameraCheck()
        {
            InitializeComponent();

        }
        public void Init()
        {
            GL.UAV.GimbalCam.RestSnapCount();
            if (RefreshTmr == null)
            {
                RefreshTmr = new DispatcherTimer();
                RefreshTmr.Interval = TimeSpan.FromMilliseconds(1000);
                RefreshTmr.Tick += OnRefreshTmrTick;
            }


            RefreshTmr.Start();
        }

        private void OnRefreshTmrTick(object sender, EventArgs e)
        {

            // The Start status changes nothing; while Snaping, each tick refreshes the count.
            switch (GL.UAV.GimbalCam.SnapStatue)
            {
                case GimbalCamStatus.Start:
                    break;

                case GimbalCamStatus.Snaping:

                    TbSnap.Text = "正在拍照";
                    TbSnapCount.Text = string.Format("当前拍照次数为{0}次",GL.UAV.GimbalCam.SnapCount);
                    break;

                case GimbalCamStatus.End:



                    TbSnap.Text = "拍照结束";

                   
                    // Stopping before logging keeps a lingering End status from logging the result
                    // again on every later tick.
                    RefreshTmr.Stop();

                    // Success is logged together with the final shot count.
                    Hashtable ht = Hashtable.Synchronized(new Hashtable { { "Result", true }, { "SnapCount", GL.UAV.GimbalCam.SnapCount } });
                    LogHelper.WriteMsg(LogHelper.LogType.Operate, "testSnap", ht);
                    break;
                case GimbalCamStatus.TakeSnapFail:
                    MessageBox.Show("拍照失败,请检查参数!");
                    TbSnap.Text = "等待拍照";
                    TbSnapCount.Text = string.Format("当前拍照次数为{0}次", GL.UAV.GimbalCam.SnapCount);
                    RefreshTmr.Stop();
                    break;

                case GimbalCamStatus.NotConnect:

                    MessageBox.Show("云台没有连接,请检查参数!");
                    TbSnap.Text = "等待拍照";
                    TbSnapCount.Text = string.Format("当前拍照次数为{0}次", GL.UAV.GimbalCam.SnapCount);
                    RefreshTmr.Stop();

                    break;
            }
        }

        public void SetValues()
        {
            TbSnapCount.Text = string.Format("当前拍照次数为{0}次", GL.UAV.GimbalCam.SnapCount);
        }

        public void UnchkChkbox()
        {
            TbSnap.Text = "等待拍照";
            SetValues();
        }

        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
            if (sender == BtnOk)
            {
                // OK logs Result false with no count, separate from the entry written when the run
                // ends.
                Hashtable ht = Hashtable.Synchronized(new Hashtable { { "Result", false } });
                LogHelper.WriteMsg(LogHelper.LogType.Operate, "testSnap", ht);
            }

            if (sender == BtnSnap)
            {
                // The count is reset before starting, so the count shown covers only this run.
                GL.UAV.GimbalCam.RestSnapCount();
                GL.UAV.GimbalCam.Snap(GimbalCamStatus.Start);
                TbSnap.Text = "开始拍照";
                // RefreshTmr is null if Init never ran, and then no polling happens.
                if (RefreshTmr != null)
                {
                    RefreshTmr.Start();
                }
                // The cast truncates toward zero, so an interval of 2.9 s is shown as "2".
                GL.WizardWindow.UcSetSnapInterval.TbInterval.Text = ((int)GL.UAV.GimbalCam.SnapInterval.TotalSeconds).ToString();
                // The distance text is looked up by the control's Name through StaticFuncs.Text.
                GL.WizardWindow.UcSetSnapInterval.TbDistance.Text = StaticFuncs.Text(GL.WizardWindow.UcSetSnapInterval.TbDistance.Name);

            }
        }
    }
}
