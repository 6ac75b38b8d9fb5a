/*
 * Shows a target latitude and longitude, then starts an automatic takeoff through a pooled
 * transaction carrying those coordinates plus the altitude and radius entered. The caller sets Lat
 * and Lng before the window loads, and the Loaded handler copies them into the text boxes.
 * GuideView replaces the coordinates whenever it raises DoGuideEvt. When it raises QuitGuideEvt,
 * the window closes three seconds later. Validation errors in the numeric inputs keep the takeoff
 * button disabled.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using Component.UAV;
using HostShare.Service;
using HostShare.GUI;

namespace GISView
{
    /// <summary>
    /// 引导窗体
    /// </summary>
    public partial class GuideForm : MetroWindow
    {
        private readonly GuideView _mGuideView;

        /// <summary>
        /// Read by the Loaded handler for display and by the takeoff click, so a value set after
        /// loading changes the takeoff target but not the text boxes.
        /// </summary>
        public double Lat { get; set; } = 0;

        public double Lng { get; set; } = 0;

        private readonly DispatcherTimer _mDlyCloseTmr;

        /// <summary>
        /// 构造函数
        /// </summary>
        public GuideForm()
        {
            InitializeComponent();

            this.Loaded += GuideForm_OnLoaded;
            this.Closed += GuideForm_OnClosed;

            _mGuideView = new GuideView { BtnCopterLand = BtnCopterLand, LabStatus = LabStatus };
            _mGuideView.DoGuideEvt += DoGuideHandler;
            _mGuideView.QuitGuideEvt += QuitGuideHandler;

            _mDlyCloseTmr = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3)};
            // The timer acts as a one-shot: the handler disables it before calling Close, so a
            // late tick cannot close the window a second time.
            _mDlyCloseTmr.Tick += (c, e) => 
            {
              if (_mDlyCloseTmr.IsEnabled)
              {
                _mDlyCloseTmr.IsEnabled = false;
                Close();
              }
            };

        }

        #region windows event

        private void GuideForm_OnLoaded(object sender, RoutedEventArgs e)
        {
            TextLat.Text = Lat.ToString();
            TextLng.Text = Lng.ToString();
        }

        private void GuideForm_OnClosed(object sender, EventArgs e)
        {
            if (_mGuideView != null)
            {
                // Detaching both handlers stops a closed window from reacting to later GuideView
                // events.
                _mGuideView.QuitGuideEvt -= QuitGuideHandler;
                _mGuideView.DoGuideEvt -= DoGuideHandler;
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // The inputs stay locked once guiding starts; nothing in this window re-enables them.
            BtnOk.IsEnabled = false;
            TextLat.IsEnabled = false;
            TextLng.IsEnabled = false;

            _mGuideView.DoGuide();
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            _mGuideView.QuitGuide();
        }

        /// <summary>
        /// 更新经度和纬度
        /// </summary>
        private void DoGuideHandler(TransactBase sender)
        {
            // A coordinate within 0.001 of zero on either axis is ignored. For example, Lat 0.0005
            // with Lng 120.3 leaves the previous pair unchanged.
            if (Math.Abs(sender.Lat) > 0.001 && Math.Abs(sender.Lng) > 0.001)
            {
                Lat = sender.Lat;
                Lng = sender.Lng;
            }
        }

        /// <summary>
        /// 引导退出
        /// </summary>
        private void QuitGuideHandler(TransactBase sender)
        {
            _mDlyCloseTmr.IsEnabled = true;
            _mDlyCloseTmr.Start();
        }

        #endregion

        private void MainGrid_Error(object sender, ValidationErrorEventArgs e)
        {
            int errCount = 0;
            Debug.Print($"*** Control={e.OriginalSource}");
            errCount += Validation.GetHasError((DependencyObject)e.OriginalSource) ? 1 : 0;
            foreach (var child in MainGrid.Children)
            {
                if(child is NumericUpDown nud)
                {
                    errCount += Validation.GetHasError(nud) ? 1 : 0;
                }
            }

            // The button is enabled only when neither the error source nor any NumericUpDown
            // directly inside MainGrid reports an error.
            BtnCopterLand.IsEnabled = errCount <= 0;
        }

        private void BtnCopterLandClick(object sender, RoutedEventArgs e)
        {
            SecondsWaitTrans trans = TransactsPool<SecondsWaitTrans>.Instance().Lease();
            trans.Lat = Lat;
            trans.Lng = Lng;
            trans.Altitude = (float)NumAlt.Value;
            trans.Radius = (float)NumRadius.Value;

            if (Status.Instance().GetViaAgent(trans))
            {
                trans.AutoTakeoff();
                LogHelper.Instance().Log(LogHelper.LogType.INF, "[Click] BtnCopterLand");
                BtnCopterLand.IsEnabled = false;
            }
            else
            {
                // The leased transaction goes back to the pool only on failure; on success it
                // remains in use for the takeoff.
                TransactsPool<SecondsWaitTrans>.Instance().Return(trans);
                InfoBox.ShowDialog("设备连接失败 !!!");
            }
        }

    }
}
