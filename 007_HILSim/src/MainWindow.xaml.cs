/*
 * Connects a start toggle to one AerosimRCSim session and the aircraft that is current when it
 * starts. Starting needs a connected aircraft and a simulator that sets up from the saved
 * descriptor. After that, each simulator packet is read into the single shared SimData, sent to
 * the aircraft, sent back to the simulator and drawn on the UI thread. Packets from the aircraft
 * are parsed into that same object. Stop unhooks the aircraft link, disposes the simulator and
 * clears it, and closing the window calls it.
 */
using System;
using System.Windows;
using Component.TPLinkNS;
using Component.UAV;
using HILSim.AerosimRC;
using HostShare.UAV;
using MahApps.Metro.Controls;

namespace HILSim
{
    /// <summary>
    /// Runs the simulation loop between AeroSIM-RC and the host's current aircraft: each simulator
    /// packet goes to the autopilot as ZPacks over the aircraft's link, the autopilot's outputs go
    /// back to the simulator, and the views show the state.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// OutputCh starts as eight zeros until aircraft packets write into it, and AerosimRCSim
        /// sends each zero as (0 - 1500) / 500 = -3.
        /// </summary>
        private readonly SimData _mSimData = new SimData { OutputCh = new int[8] };
        private SimBase _mSim;
        private UAVItem _mUav;

        public MainWindow()
        {
            InitializeComponent();
            SimSetting.Load();
            TextComDesc.Text = SimSetting.AeroSimComDesc;
            ViewFlightMode.SimData = _mSimData;
            Closed += (s, e) => Stop();
        }

        private void OnStartClick(object sender, RoutedEventArgs e)
        {
            if (BtnStart.IsChecked != true)
            {
                Stop();
                return;
            }
            // The aircraft is taken once here and kept, so Stop later unhooks the same link even
            // if the current aircraft changes.
            _mUav = UAVAdmin.CurUav;
            if (_mUav?.IsConnected != true)
            {
                TextState.Text = "未连接.";
                BtnStart.IsChecked = false;
                return;
            }
            SimSetting.AeroSimComDesc = TextComDesc.Text;
            SimSetting.Save();
            _mSim = new AerosimRCSim();
            // This is subscribed before Setup because Setup opens the link, and packets can arrive
            // as soon as it is open.
            _mSim.RcvSimPacketEvent += OnRcvSimPacket;
            if (!_mSim.Setup(SimSetting.AeroSimComDesc))
            {
                TextState.Text = "仿真器连接失败.";
                // Stop also unchecks the button and disposes the simulator that failed to set up.
                Stop();
                return;
            }
            _mUav.DataLink.PacketReceived += OnUavPacket;
            TextState.Text = "运行中.";
        }

        /// <summary>
        /// This runs when the button is unchecked, when setup fails and when the window closes, and
        /// it copes with nothing having started: _mUav and _mSim may be null.
        /// </summary>
        private void Stop()
        {
            BtnStart.IsChecked = false;
            if (_mUav != null) _mUav.DataLink.PacketReceived -= OnUavPacket;
            _mSim?.Dispose();
            _mSim = null;
        }

        private void OnRcvSimPacket(object sender, double dt)
        {
            var sim = (SimBase)sender;
            var data = _mSimData;
            // The call returns false when no new packet arrived since the last read, and then
            // nothing is sent either way.
            if (!sim.GetDataFromSim(ref data)) return;
            // The simulator state goes to the autopilot first, and then whatever outputs were last
            // parsed from the aircraft go back to the simulator.
            ZPackParser.Send(_mUav.DataLink, data);
            sim.SetDataToSim(data);
            // The views are updated through the Dispatcher so that rendering happens on the UI
            // thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewPosition.Render(data);
                ViewVelocity.Render(data);
                ViewAttitude.Render(data);
                ViewSensor.Render(data);
                ViewInitState.Render(data);
                ViewChannel.Render(data);
            }));
        }

        /// <summary>
        /// This writes into the same object the simulator handler reads, so the next simulator
        /// packet carries these outputs.
        /// </summary>
        private void OnUavPacket(TPLink lnk, byte[] packet, int len) => ZPackParser.Parse(packet, len, _mSimData);

        private void OnFaultClick(object sender, RoutedEventArgs e)
        {
            new FaultForm { Owner = this }.Show();
        }
    }
}
