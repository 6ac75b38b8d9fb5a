/*
 * Shows live telemetry for the UAV that UAVAdmin currently selects, refreshing text labels and
 * border colours every 100 ms. The constructor subscribes to UAVAdmin.UavSelected and attaches at
 * once. Each attach stops the timer, rereads UAVAdmin.CurUav and restarts the timer only if a UAV
 * is present. On each tick, RESERVE-type UAVs are read from their own position, velocity and
 * attitude, while other types are read from a TPLINK_SYS_STATUS message on their data link, which
 * also colours seven grid borders.
 */
using Component.Share;
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
using HostShare.UAV;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;

namespace RTView
{
    /// <summary>
    /// 遥测视图控件
    /// </summary>
    public partial class TlmView : System.Windows.Controls.UserControl
    {
        // 颜色缓存
        private static readonly SolidColorBrush[] LabColors = { 
            Brushes.White, Brushes.Red, Brushes.Orange, Brushes.Yellow, Brushes.GreenYellow, Brushes.DeepSkyBlue, Brushes.Violet};

        private UAVItem _mAttachUav = null;
        /// <summary>
        /// Started only by AttachUav when a UAV is present and stopped by DetachUav, so ticks never
        /// run without an attached UAV.
        /// </summary>
        private readonly DispatcherTimer _mUiTimer;

        public TlmView()
        {
            this.InitializeComponent();

            _mUiTimer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            _mUiTimer.Tick += OnUiTimerTick;
            UAVAdmin.UavSelected += OnCurrentUavChanged;
            // Attaching here shows a UAV that was already selected before this control was built.
            AttachUav();
        }

        /// <summary>
        /// 定时器事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUiTimerTick(object sender, EventArgs e)
        {
            // The timer keeps running while the control is hidden; those ticks just skip the label
            // updates.
            if (!IsVisible || _mAttachUav == null)
                return;
            // RESERVE items are read as Component.UAV.UAV; every other type is read from its link's status.
            if (_mAttachUav.UavType == UAVTYPE.RESERVE)
            {
                var uav = _mAttachUav as Component.UAV.UAV;
                var posi = uav.Position;
                var vel = uav.Velocity;
                var att = uav.Attitude;
                // The D part of position and velocity is negated to show upward height and climb
                // rate.
                LabRelAlt.Text = (-posi.D).ToString() + " m";
                LabGPSAlt.Text = uav.HomeAlt.ToString() + " m";
                // Horizontal speed from the N and E parts: N = 3 and E = 4 give 5.
                LabSpd.Text = Math.Sqrt(vel.N * vel.N + vel.E * vel.E).ToString();
                LabAltDot.Text = (-vel.D).ToString();
                LabThr.Text = uav.Throttle.ToString() + "%";
                LabPower.Text = uav.Battery.ToString() + "%";
                LabFlightMode.Text = uav.FlightMode.ToString();
                LabGPS.Text = uav.NSV.ToString();
                LabAGL.Text = null;
                LabTlmTxt.Text = RTViewUtil.TlmText(att, uav.Latitude, uav.Longitude, posi, vel);
                return;
            }
            // With no data link, a default-valued status is shown instead of leaving the labels
            // unchanged.
            var msg = _mAttachUav.DataLink?._LinkCtrl.Message ?? default(TPLINK_SYS_STATUS);
            LabThr.Text = msg.model_type.ToString();
            LabPower.Text = $"{(msg.power_mode== TPLINK_SYS_POWER_MODE.TPLINK_SYS_POWER_MODE_USB ? $"USB>{msg.mcu_input_current}mA": $"外接电源>{msg.mcu_input_current}mA")},";
            LabFlightMode.Text = msg.cur_flight_stage.ToString();
            LabGPS.Text = RTViewUtil.GpsText(msg);
            LabAGL.Text = $"{msg.height_m}m";
            LabTlmTxt.Text = $"Downlink RSSI: {msg.rssi}dBm";
            // In the HANG stage, relative height is shown as a range starting at 0; both branches
            // compute the same rate.
            if (msg.cur_flight_stage == Component.TPLinkNS.LinkDef.FlightStage.HANG)
            {
                LabRelAlt.Text = $"0m>{msg.rel_height_m}m";
                // Height change per interval, scaled to seconds: 2 m over 500 ms gives 4 m/s.
                LabAltDot.Text = $"{(float)msg.rel_height_m/msg.detection_interval_ms * 1000}m/s";
            }
            else
            {
                LabRelAlt.Text = $"{msg.height_m}m";
                LabAltDot.Text = $"{(float)msg.rel_height_m/msg.detection_interval_ms * 1000}m/s";
            }
            for (int i = 0; i < 7; i++)
            {
                // Label i takes the three bits of rtc_time starting at bit 3i; i = 2 reads bits 6
                // to 8. A value of 7 has no entry in LabColors, so that border keeps its previous
                // brush. The borders are children 7 to 13 of CenterGrid.
                var colorIndex = (int)((msg.rtc_time >> (3 * i)) & 7);
                if (colorIndex < LabColors.Length)
                    ((System.Windows.Controls.Border)(this.CenterGrid.Children[i + 7])).BorderBrush = LabColors[colorIndex];
            }
        }

        /// <summary>
        /// 绑定当前UAV
        /// </summary>
        private void AttachUav()
        {
            DetachUav(); // 解除上一次绑定

            // If no UAV is selected, the timer stays stopped from DetachUav.
            _mAttachUav = UAVAdmin.CurUav;
            if (_mAttachUav != null)
            {
                _mUiTimer.Start();
                SetControlState();
            }
        }

        /// <summary>
        /// 解除绑定
        /// </summary>
        private void DetachUav()
        {
            _mUiTimer.Stop();
            _mAttachUav = null;
        }

        /// <summary>
        /// UAV改变
        /// </summary>
        /// <param name="name"></param>
        private void OnUavChanged(string name)
        {

        }

        /// <summary>
        /// 根据UAV状态设置控件
        /// </summary>
        private void SetControlState()
        {
            
        }

        /// <summary>
        /// The argument is ignored; AttachUav rereads UAVAdmin.CurUav.
        /// </summary>
        private void OnCurrentUavChanged(UAVItem e)
        {
            // Because AttachUav detaches first, the timer always restarts from a stopped state.
            AttachUav();
        }
    }
}
