/*
 * A WPF dashboard control that shows the current UAV's flight readings. When AutoUpdate is set
 * true, a dispatcher timer polls a reading every 100 ms and pushes it through write-only
 * properties into the instrument and four corner labels. The control's enabled state follows the
 * connection state list, which is read once at construction and then on each matching change
 * notification.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Component.UAV;
using Component.UObj;
using System.Windows.Threading;
using HostShare;
using HostShare.UAV;
using Button = System.Windows.Controls.Button;

namespace GISView
{
    public partial class Dashboard : UserControl
    {
        //UI更新定時任務
        private readonly DispatcherTimer _mUiTmr;
        private readonly UAVItem _mUav;
        private float _mBat1Volt = 22.2f;
        private float _mAgl = 0;

        public Dashboard()
        {
            InitializeComponent();
            // Captured once here, while each timer tick looks up the current UAV again, so ticks
            // follow a change of current UAV.
            _mUav = UAVAdmin.CurUav;
            //UI更新定時任務
            _mUiTmr = new DispatcherTimer(
                TimeSpan.FromMilliseconds(100),
                DispatcherPriority.Loaded, //This Priority May Delay Some Important Rendering Process (Such As Map Center)
                OnUiTmrTick,
                Application.Current.Dispatcher);
            // The callback constructor of DispatcherTimer starts the timer at once, so it is
            // stopped here and ticks run only once AutoUpdate turns it on.
            _mUiTmr.Stop();
            // Sets the starting state, because the handler below fires only on later changes.
            IsEnabled = Communicator.BlConnectState.Has(State.Ok);
            // Connects at startup only when auto-reconnect is on and a UAV type other than Other
            // is selected.
            if(DInstance<Setting>.Instance.AutoReconnectAfterBoot && DInstance<CsProIotComm.Customs>.Instance.UavtypeSelected != UAVTYPE.Other) DInstance<GisTask>.Instance.DoConnectSiko();
            Communicator.BlConnectState.PropertyChanged += (sender, e) =>
            {
                if(sender is BindList<State> connectstatus)
                {
                    // Recomputes when the list count changes or the OnLine property is raised;
                    // other notifications are ignored.
                    if(e.PropertyName == nameof(connectstatus.Count)|| e.PropertyName == nameof(Component.Share.Misc.EState.OnLine))
                    {
                        IsEnabled = connectstatus.Has(State.Ok);
                    } 
                }
            };
        }

        [System.ComponentModel.Browsable(true)]
        public float Speed
        {
            set
            {
                Instrument.Speed = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        public float GpsSpd
        {
            set
            {
                Instrument.GPSSpd = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        public float ClimbRate
        {
            set
            {
                // One decimal place, so 3.46 shows as "3.5".
                LabLeftUpValue.Content = value.ToString("F1");
            }
        }
        [System.ComponentModel.Browsable(true)]
        public float Alt
        {
            set
            {
                Instrument.Alt = value;
            }
        }
        [System.ComponentModel.Browsable(true)]
        public float Throttle
        {
            set
            {
                // No decimals, so 57.6 shows as "58".
                LabRightUpValue.Content = value.ToString("F0");
            }
        }

        [System.ComponentModel.Browsable(true)]
        public float Bat1Volt
        {
            set
            {
                _mBat1Volt = value;
                LabLeftDownValue.Content = value.ToString("F1");
            }
        }

        [System.ComponentModel.Browsable(true)]
        public float Agl
        {
            set
            {
                _mAgl = value;
                LabRightDownValue.Content = value.ToString("F1");
            }
        }

        public bool AutoUpdate
        {
            get { return true; }
            // Setting true starts the timer ticks and setting false stops them.
            set
            {
                _mUiTmr.IsEnabled = value;
            }
        }

        private void OnUiTmrTick(object sender, EventArgs e)
        {
            var r = DashboardReading.Of(UAVAdmin.CurUav);
            // With no reading, the tick is skipped and every display keeps its last values.
            if (r == null) return;
            // The same reading speed feeds both the speed and GPS speed gauges.
            Speed = GpsSpd = r.Speed;
            ClimbRate = r.ClimbRate;
            Alt = r.Alt;
            Agl = r.Agl;
            Throttle = r.Throttle;
            Bat1Volt = r.Battery;
            Instrument.Roll = r.Roll;
            Instrument.Pitch = r.Pitch;
            Instrument.Yaw = r.Yaw;
        }
    }
}
