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
            _mUav = UAVAdmin.CurUav;
            //UI更新定時任務
            _mUiTmr = new DispatcherTimer(
                TimeSpan.FromMilliseconds(100),
                DispatcherPriority.Loaded, //This Priority May Delay Some Important Rendering Process (Such As Map Center)
                OnUiTmrTick,
                Application.Current.Dispatcher);
            // The callback constructor of DispatcherTimer starts the timer at once, so it is
            // stopped here and ticks run only after something starts it again.
            _mUiTmr.Stop();
            // Reads the current link state before subscribing, because the handler below fires
            // only on later changes.
            IsEnabled = Communicator.BlConnectState.Has(State.Ok);
            // Reconnects on its own only when the setting is on and the selected aircraft type is
            // not Other.
            if(DInstance<Setting>.Instance.AutoReconnectAfterBoot && DInstance<CsProIotComm.Customs>.Instance.UavtypeSelected != UAVTYPE.Other) DInstance<GisTask>.Instance.DoConnectSiko();
            Communicator.BlConnectState.PropertyChanged += (sender, e) =>
            {
                if(sender is BindList<State> connectstatus)
                {
                    // Rechecks when entries are added or removed, or when a change is raised under
                    // the OnLine name.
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
            }
        }
        [System.ComponentModel.Browsable(true)]
        public float GpsSpd
        {
            set
            {
            }
        }
        [System.ComponentModel.Browsable(true)]
        public float ClimbRate
        {
            set
            {
            }
        }
        [System.ComponentModel.Browsable(true)]
        public float Alt
        {
            set
            {
            }
        }
        [System.ComponentModel.Browsable(true)]
        public float Throttle
        {
            set
            {
            }
        }

        [System.ComponentModel.Browsable(true)]
        public float Bat1Volt
        {
            set
            {
            }
        }

        [System.ComponentModel.Browsable(true)]
        public float Agl
        {
            set
            {
            }
        }

        public bool AutoUpdate
        {
            get { return true; }
            set
            {
            }
        }

        private void OnUiTmrTick(object sender, EventArgs e)
        {
        }
    }
}
